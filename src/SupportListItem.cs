/*
 * Component type with no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportListItem : MonoBehaviour {
   
}
