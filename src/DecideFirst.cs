/*
 * Runs the draw that decides who plays first. Three cards get distinct values from
 * CardInfo.TWENTIES. The player picks one, one of the other two is picked at random for the
 * opponent, and the higher value goes first. SelectCard counts its calls: the first records the
 * player's card, locks every card and moves one remaining card. The second flips both cards,
 * writes the result to PlayManager, shows the banner, and one second later starts the deal and
 * hides this screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecideFirst : MonoBehaviour {

    public GameObject objUserFirst;
    public GameObject objEnemyFirst;

    public GameObject[] cards;

    // 선택된 숫자를 보관할 리스트
    List<int> usedValues;
    // 카운팅
    int selectedCount = 0;

    int selectedIndex1;
    int selectedIndex2;

    int selectedValue1;
    int selectedValue2;

	void Awake()
	{
        usedValues = new List<int>();
	}

    void Start()
	{
        SetCardInfo();
	}

    // 뒤집기 전에 카드 정보 셋팅
    void SetCardInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            // Values are drawn from the TWENTIES table, which must hold at least three distinct
            // entries for the redraw loop below to end.
            usedValues.Add(UniqueRandomInt(0, CardInfo.TWENTIES.Length));
        }

        int nIndex = 0;
        foreach(GameObject item in cards)
		{
            CardForPop card = item.GetComponent<CardForPop>();
            // Card i gets order i and the i-th value, so cards can hold at most three entries.
            card.SetInfo(nIndex, usedValues[nIndex]);

            nIndex++;
		}
    }

    int UniqueRandomInt(int min, int max)
    {
        // Integer Random.Range excludes max, so any index of the table can come up.
        int value = CardInfo.TWENTIES[Random.Range(min, max)];

        // The value is redrawn until it is not already in usedValues.
        while(usedValues.Contains(value))
        {
            value = CardInfo.TWENTIES[Random.Range(min, max)];
        }

        return value;
    }

    // 카드선택
    public void SelectCard(int _idx)
	{
        selectedCount++;

        // Second and later calls land here. The second value compared is the one set by
        // SelectCardByOther, not the value at _idx.
        if (selectedCount > 1)
        {
            // 두번째 카드
            selectedIndex2 = _idx;

			FlipSelectedCard ();
        }
        else
        {
            // 첫번재 카드 선택이후로 더이상 못누르게
            selectedIndex1 = _idx;
            // The value is read by order index, matching the order SetInfo handed out.
            selectedValue1 = usedValues[_idx];

            foreach(GameObject item in cards)
			{
                CardForPop card = item.GetComponent<CardForPop>();
                card.Touchable = false;
			}
            // 이어서 나머지 카드도 내려보낸다
            SelectCardByOther(_idx);
        }
    }

    // 첫번째 친 카드 이외에 카드는 자동으로 움직임
    public void SelectCardByOther(int _idx)
	{
		int nRemain = GetRemainRandom (_idx);

		// The opponent's value is fixed here, before its card finishes moving.
		selectedValue2 = usedValues[nRemain];

		CardForPop card = cards[nRemain].GetComponent<CardForPop>();
		card.OnlyMove();
	}

    // 선택된 두장의 카드 뒤집기
    public void FlipSelectedCard()
    {
        CardForPop selectedCard1 = cards[selectedIndex1].GetComponent<CardForPop>();
        CardForPop selectedCard2 = cards[selectedIndex2].GetComponent<CardForPop>();

        selectedCard1.OnlyFlip();
        selectedCard2.OnlyFlip();

        // Values are distinct, so there is no tie. For example, 8 against 3 makes the user first.
        if (selectedValue1 > selectedValue2)
        {
            // 내가선
            PlayManager.Instance.IsUserTurn = true;
            PlayManager.Instance.IsUserFirst = true;
        }
        else
        {
            // 상대가선
            PlayManager.Instance.IsUserTurn = false;
            PlayManager.Instance.IsUserFirst = false;
        }

        ShowWhoIsFirst();

        // SetNext runs one second later, called by name through Invoke.
        Invoke("SetNext", 1f);
    }

    public void ShowWhoIsFirst()
	{
        if (PlayManager.Instance.IsUserFirst)
        {
            // 내가 선
            objUserFirst.SetActive(true);
            objEnemyFirst.SetActive(false);
        }
        else
        {
            // 상대가 선
            objUserFirst.SetActive(false);
            objEnemyFirst.SetActive(true);
        }
	}

    public void SetNext()
	{
        // 카드 잘돌리고
        PlayManager.Instance.MakeCards();

        // 자기 스스로 화면 꺼짐
        this.gameObject.SetActive(false);
	}

    public void SetTouchable(bool _val)
	{
		foreach (GameObject item in cards) {
			CardForPop card = item.GetComponent<CardForPop> ();
			card.Touchable = _val;
		}
	}

    // 지금선택된 카드를 제외한 카드 중에 임의의 카드 하나를 선택하여 리턴
    // 만약 있는 카드가 0 1 2이고 0 이 선택된것이면 1 2 중에 랜덤선택
    public int GetRemainRandom(int _alreadySelected)
	{
        // Integer Random.Range(0, 2) returns 0 or 1, an index into the two-element arrays below.
        int nRandom = Random.Range(0, 2);
        if(_alreadySelected == 0)
		{
            int[] arrTemp = {1,2};
            return arrTemp[nRandom];
		}

        if (_alreadySelected == 1)
		{
			int[] arrTemp = {0,2};
			return arrTemp[nRandom];
		}

		{
			// Any other value, including 2, falls through to this pair.
			int[] arrTemp = {0,1};
			return arrTemp[nRandom];
		}
	}
}
