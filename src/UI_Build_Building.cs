/*
 * Component holding only a private Image reference, with no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Build_Building : MonoBehaviour
{
    Image img;
}
