/*
 * Builds one shared list of card records from the CardInfo tables and hands out either that list
 * or shuffled copies of it. Instance lazily creates the single factory, and MakeCard or
 * MakeCardWithOutIndex must run before GetShuffledCards, since cloning a null list throws.
 */
using System;
using System.Collections;

using UnityEngine;

public class CardFactory 
{
    private static CardFactory _instance;
    private ArrayList cardOriginal;


    protected CardFactory() 
    {
    }

    public static CardFactory Instance()
    {
        if( _instance == null ) 
        {
            _instance = new CardFactory();
        }

        return _instance;
    }



    public void MakeCard() // 전체 카드를 순차적으로 생성
    {
        if( cardOriginal == null )
        {
            cardOriginal = new ArrayList();
        }    
        else 
        {
            // Clearing reuses the same list object, so a list already returned by GetOriginalCards
            // shows the rebuilt cards.
            cardOriginal.Clear();
        }

        for( int i = 0; i < CardInfo.TOTAL_CARDS; i ++ )
        {
            S_Card _card = new S_Card( i, CardInfo.MONTH[i], CardInfo.KIND[i], CardInfo.SCORE[i] );
            cardOriginal.Add( _card );
        }
    }


    public void MakeCardWithOutIndex(int _idx) // 전체 카드를 순차적으로 생성, 인덱스 받으면 해당 카드 제외하고 만듬
    {
        if( cardOriginal == null )
        {
            cardOriginal = new ArrayList();
        }    
        else 
        {
            cardOriginal.Clear();
        }

        for( int i = 0; i < CardInfo.TOTAL_CARDS; i ++ )
        {
            // The skipped index leaves no gap; the rest keep their own index as the card id.
            if(_idx == i) continue;
            S_Card _card = new S_Card( i, CardInfo.MONTH[i], CardInfo.KIND[i], CardInfo.SCORE[i] );
            cardOriginal.Add( _card );
        }
    }
    public ArrayList GetShuffledCards() // 오리지널 카드 데이터를 셔플해서 반환
    {
        // Removing picks from a shallow copy leaves cardOriginal's order intact.
        ArrayList _tmpCard = (ArrayList)cardOriginal.Clone();
        ArrayList _deck = new ArrayList();

        while( _tmpCard.Count > 0 )
        {
            // The integer Range excludes its maximum, so with 3 cards left _n is 0, 1 or 2.
            int _n = UnityEngine.Random.Range(0, _tmpCard.Count );
            _deck.Add( _tmpCard[_n] );
            _tmpCard.RemoveAt( _n );
        }

        return _deck;
    }


    public ArrayList GetOriginalCards() // 오리지널 카드 데이터를 반환
    {
        // Returns the live list, so callers' changes alter the factory's cards.
        return cardOriginal;
    }


    //폭탄카드 사용 시 나오는 카드 데이터
    public S_Card MakeBlankCardData() 
    {
        return new S_Card(CardInfo.BOMB_CARD_INDEX, CardInfo.C_BLANK, CardInfo.C_BLANK, CardInfo.C_BLANK);
    }
}
