/*
 * Shows a level badge; level 1 maps to levelImgs[0], so 0 or a level past the end of the list
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImgLevel : MonoBehaviour {

    public List<Sprite> levelImgs;

    public void SetLevel(int level){
        GetComponent<SpriteRenderer>().sprite = levelImgs[level - 1];    
    }

}
