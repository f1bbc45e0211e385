/*
 * Declares a MonoBehaviour that holds only a childs array and no behavior. Nested inside it is
 * P5Gwang.P4Gwang, a type separate from the top-level P4Gwang but with the same four-card SetInfo
 * and left-button flow.
 */
using UnityEngine;

public class P5Gwang : MonoBehaviour
{
    public GameObject[] childs;

    public class P4Gwang : BasePop
    {

        public GameObject[] childs;

        public void SetInfo(int[] indexies)
        {
            for (int i = 0; i < 4; i++)
            {
                childs[i].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(indexies[i]);
            }
        }

        public override void SelectLeft()
        {
            base.SelectLeft();
            EffectManager.Instance.ShowPopList();
        }
    }
}
