/*
 * Draws an integer as a row of digit sprites under this object. SetNumber clears the previous
 * children, loads the sprite set from imgPath once, and creates one numObj prefab per digit. It
 * places the digits side by side at the sprite width, and align sets where the row starts.
 */
using UnityEngine;

public class MyNumber : MonoBehaviour 
{
    public MyAlign align;
    public string imgPath = null;
    public string layerName = null;
    public int layerOrder = 0;
    GameObject[] numbers = null;
    /// <summary>
    /// Indexed by digit value, so the sprites at imgPath must load in the order 0 to 9.
    /// </summary>
    Sprite[] sprNums;

    // Use this for initialization
    public void SetNumber(int _num)
    {
        RemoveAllChild();
        LoadResource();
        string strNum = _num.ToString();
        int numLen = strNum.Length;
        // Every digit is spaced by the width of the "0" sprite.
        float width = sprNums[0].bounds.size.x;      // 이미지의 실제 크기 찾기 ..
        float startPos = 0.0f;
        switch (align)
        {
            case MyAlign.Center:
                // Integer division runs before the multiplication by width. With 3 digits, -3/2 =
                // -1, so the digits sit at -w, 0 and w. With 4 digits they sit at -2w, -w, 0 and
                // w.
                startPos = -1 * numLen / 2 * width;
                break;
            case MyAlign.Left:
                startPos = 0.0f;
                break;
            case MyAlign.Right:
                // Places the last digit at x = 0, so the number grows to the left.
                startPos = -1 * (numLen - 1) * width;
                break;
            default:
                break;
        }
        Debug.Log("CurPos : startPos = " + transform.localPosition + " : " + startPos);
        Debug.Log("width = " + width);
        
        for (int i = 0; i < strNum.Length; i++)
        {
            GameObject objNum = Instantiate(Resources.Load<GameObject>("Prefabs/Common/numObj"), Vector3.zero, Quaternion.identity);
            SpriteRenderer sprRendNum = objNum.GetComponent<SpriteRenderer>();
            // Turns the character into a string and parses it, giving the digit's value as the
            // sprite index.
            sprRendNum.sprite = sprNums[System.Int32.Parse("" + strNum[i])];
            sprRendNum.sortingLayerName = layerName;
            sprRendNum.sortingOrder = layerOrder;
            objNum.transform.parent = this.transform;
            objNum.transform.localScale = new Vector3(1f, 1f, 1f);
            objNum.transform.localPosition = new Vector3(startPos + (width * i), 0f, 0f);
        }
    }

    void RemoveAllChild()
    {
        foreach (Transform child in this.transform)
        {
            // Destroy takes effect at the end of the frame, so the old digits are still present
            // while the new ones are added.
            GameObject.Destroy(child.gameObject);
        }
    }

    void LoadResource()
    {
        // The sprites are cached after the first load, so changing imgPath later has no effect.
        if(sprNums != null)
        {
            return;
        }
        sprNums = Resources.LoadAll<Sprite>(imgPath);

    }
}
