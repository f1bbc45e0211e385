/*
 * Fills the result detail panel with the winner's score breakdown, multiplier breakdown and final
 * points. It reads the user's numbers when IsUserWin is true and the enemy's otherwise. SetText
 * picks one of three layouts: a fixed 21 points for a third bbuck by either side, a fixed 7 points
 * for a chongtong, or the itemised breakdown built by the Get methods. Every Get method rebuilds
 * its string from PlayManager on each call, and InitEnable refills the panel on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopResultDetail : BasePop
{
    public Text txtScoreDetail;
    public Text txtScoreTotal;
    public Text txtMultiDetail;
    public Text txtMultiTotal;
    public Text txtTotal;

    override public void InitEnable()
    {
        SetText();
    }

    public void SetText()
    {
        // The three-bbuck check comes first, so it takes precedence over a chongtong. In both
        // fixed layouts the multiplier lines stay empty.
        if(PlayManager.Instance.user.bbuckCount == 3 || PlayManager.Instance.enemy.bbuckCount == 3)
        {
            // These are the same 21 points that the bbuck popups write to totalScore on a third
            // bbuck.
            txtScoreDetail.text = "쓰리뻑 21점";
            txtScoreTotal.text = "총 21점";
            txtMultiDetail.text = string.Empty;
            txtMultiTotal.text = string.Empty;
            txtTotal.text = "21점";
        }
        else if (PlayManager.Instance.user.monthChongTong != -1 || PlayManager.Instance.enemy.monthChongTong != -1)
        {
            // Any monthChongTong other than -1 on either side selects this layout.
            txtScoreDetail.text = "총통 7점";
            txtScoreTotal.text = "총 7점";
            txtMultiDetail.text = string.Empty;
            txtMultiTotal.text = string.Empty;
            txtTotal.text = "7점";
        }
        else
        {
            // The normal layout calls each builder once, and their results depend only on the
            // current PlayManager state.
            txtScoreDetail.text = GetScoreDetail();
            txtScoreTotal.text = GetScoreTotal();
            txtMultiDetail.text = GetMultiDetail();
            txtMultiTotal.text = GetMultiTotal();
            txtTotal.text = GetTotal();
        }
    }

    /// <summary>
    /// Lists only categories with points above zero, in a fixed order from 광 to 피, with the go
    /// count added as its own points entry. Each entry ends with a space, and the result is an
    /// empty string when all are zero.
    /// </summary>
    string GetScoreDetail()
    {
        System.Text.StringBuilder _sb = new System.Text.StringBuilder();

        // The two branches mirror each other, reading user fields on a user win and enemy fields
        // otherwise, so a change to one list has to be made in both.
        if (PlayManager.Instance.IsUserWin)
        {
            if (PlayManager.Instance.user.score20 > 0)
                _sb.Append("광" + PlayManager.Instance.user.score20 + "점 ");

            if (PlayManager.Instance.user.scoreGodori > 0)
                _sb.Append("고도리" + PlayManager.Instance.user.scoreGodori + "점 ");

            if (PlayManager.Instance.user.scoreHongdan > 0)
                _sb.Append("홍단" + PlayManager.Instance.user.scoreHongdan + "점 ");

            if (PlayManager.Instance.user.scoreChungdan > 0)
                _sb.Append("청단" + PlayManager.Instance.user.scoreChungdan + "점 ");

            if (PlayManager.Instance.user.scoreChodan > 0)
                _sb.Append("초단" + PlayManager.Instance.user.scoreChodan + "점 ");

            if (PlayManager.Instance.user.score10 > 0)
                _sb.Append("열끗" + PlayManager.Instance.user.score10 + "점 ");

            if (PlayManager.Instance.user.score5 > 0)
                _sb.Append("띠" + PlayManager.Instance.user.score5 + "점 ");

            if (PlayManager.Instance.user.score1 > 0)
                _sb.Append("피" + PlayManager.Instance.user.score1 + "점 ");

            if (PlayManager.Instance.user.goCount > 0)
                _sb.Append("고" + PlayManager.Instance.user.goCount + "점 ");
        }
        else
        {
            if (PlayManager.Instance.enemy.score20 > 0)
                _sb.Append("광" + PlayManager.Instance.enemy.score20 + "점 ");

            if (PlayManager.Instance.enemy.scoreGodori > 0)
                _sb.Append("고도리" + PlayManager.Instance.enemy.scoreGodori + "점 ");

            if (PlayManager.Instance.enemy.scoreHongdan > 0)
                _sb.Append("홍단" + PlayManager.Instance.enemy.scoreHongdan + "점 ");

            if (PlayManager.Instance.enemy.scoreChungdan > 0)
                _sb.Append("청단" + PlayManager.Instance.enemy.scoreChungdan + "점 ");

            if (PlayManager.Instance.enemy.scoreChodan > 0)
                _sb.Append("초단" + PlayManager.Instance.enemy.scoreChodan + "점 ");

            if (PlayManager.Instance.enemy.score10 > 0)
                _sb.Append("열끗" + PlayManager.Instance.enemy.score10 + "점 ");

            if (PlayManager.Instance.enemy.score5 > 0)
                _sb.Append("띠" + PlayManager.Instance.enemy.score5 + "점 ");

            if (PlayManager.Instance.enemy.score1 > 0)
                _sb.Append("피" + PlayManager.Instance.enemy.score1 + "점 ");

            if (PlayManager.Instance.enemy.goCount > 0)
                _sb.Append("고" + PlayManager.Instance.enemy.goCount + "점 ");
        }
        return _sb.ToString();
    }
    /// <summary>
    /// Lists only multipliers above 1. The go entry shows the go count and then its multiplier,
    /// e.g. goCount 3 and multiGo 2 give "3고2배 ".
    /// </summary>
    string GetMultiDetail()
    {
        System.Text.StringBuilder _sb = new System.Text.StringBuilder();

        // Keep this order and this set of fields in step with the enemy branch below, as in
        // GetScoreDetail.
        if (PlayManager.Instance.IsUserWin)
        {
            if (PlayManager.Instance.user.multiGo > 1)
                _sb.Append(PlayManager.Instance.user.goCount + "고" + PlayManager.Instance.user.multiGo + "배 ");

            if (PlayManager.Instance.user.multi20bak > 1)
                _sb.Append("광박" + PlayManager.Instance.user.multi20bak + "배 ");

            if (PlayManager.Instance.user.multiMungbak > 1)
                _sb.Append("멍박" + PlayManager.Instance.user.multiMungbak + "배 ");

            if (PlayManager.Instance.user.multiPibak > 1)
                _sb.Append("피박" + PlayManager.Instance.user.multiPibak + "배 ");

            if (PlayManager.Instance.user.multiShake > 1)
                _sb.Append("흔들기" + PlayManager.Instance.user.multiShake + "배 ");

            if (PlayManager.Instance.user.multiBomb > 1)
                _sb.Append("폭탄" + PlayManager.Instance.user.multiBomb + "배 ");

            if (PlayManager.Instance.user.multiGobak > 1)
                _sb.Append("고박" + PlayManager.Instance.user.multiGobak + "배 ");

            if (PlayManager.Instance.user.multiNagari > 1)
                _sb.Append("나가리" + PlayManager.Instance.user.multiNagari + "배 ");
            if (PlayManager.Instance.user.multiMilgi > 1)
                _sb.Append("밀기" + PlayManager.Instance.user.multiMilgi + "배 ");
        }
        else
        {
            if (PlayManager.Instance.enemy.multiGo > 1)
                _sb.Append(PlayManager.Instance.enemy.goCount + "고" + PlayManager.Instance.enemy.multiGo + "배 ");

            if (PlayManager.Instance.enemy.multi20bak > 1)
                _sb.Append("광박" + PlayManager.Instance.enemy.multi20bak + "배 ");

            if (PlayManager.Instance.enemy.multiMungbak > 1)
                _sb.Append("멍박" + PlayManager.Instance.enemy.multiMungbak + "배 ");

            if (PlayManager.Instance.enemy.multiPibak > 1)
                _sb.Append("피박" + PlayManager.Instance.enemy.multiPibak + "배 ");

            if (PlayManager.Instance.enemy.multiShake > 1)
                _sb.Append("흔들기" + PlayManager.Instance.enemy.multiShake + "배 ");

            if (PlayManager.Instance.enemy.multiBomb > 1)
                _sb.Append("폭탄" + PlayManager.Instance.enemy.multiBomb + "배 ");

            if (PlayManager.Instance.enemy.multiGobak > 1)
                _sb.Append("고박" + PlayManager.Instance.enemy.multiGobak + "배 ");

            if (PlayManager.Instance.enemy.multiNagari > 1)
                _sb.Append("나가리" + PlayManager.Instance.enemy.multiNagari + "배 ");

            if (PlayManager.Instance.enemy.multiMilgi > 1)
                _sb.Append("밀기" + PlayManager.Instance.enemy.multiMilgi + "배 ");
        }
        return _sb.ToString();
    }
    /// <summary>
    /// Base points are totalScore plus goCount, e.g. 8 and 1 give "총 9점".
    /// </summary>
    string GetScoreTotal()
    {
        System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        int total = 0;
        _sb.Append("총 ");
        if (PlayManager.Instance.IsUserWin)
        {
            total = PlayManager.Instance.user.totalScore + PlayManager.Instance.user.goCount;
        }
        else
        {
            total = PlayManager.Instance.enemy.totalScore + PlayManager.Instance.enemy.goCount;
        }
        _sb.Append(total + "점");
        return _sb.ToString();
    }
    /// <summary>
    /// Reads currentMultiple as stored, rather than multiplying the entries listed by
    /// GetMultiDetail.
    /// </summary>
    string GetMultiTotal()
    {
        System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        int total = 0;
        _sb.Append("총 ");
        if (PlayManager.Instance.IsUserWin)
        {
            total = PlayManager.Instance.user.currentMultiple;
        }
        else
        {
            total = PlayManager.Instance.enemy.currentMultiple;
        }
        _sb.Append(total + "배");
        return _sb.ToString();
    }
    /// <summary>
    /// Final points are base points times currentMultiple, e.g. (8 + 1) * 4 = 36, shown as "36점".
    /// </summary>
    string GetTotal()
    {
        int score = 0;
        int multi = 0;
        if (PlayManager.Instance.IsUserWin)
        {
            score = PlayManager.Instance.user.totalScore + PlayManager.Instance.user.goCount;
            multi = PlayManager.Instance.user.currentMultiple;
        }
        else
        {
            score = PlayManager.Instance.enemy.totalScore + PlayManager.Instance.enemy.goCount;
            multi = PlayManager.Instance.enemy.currentMultiple;
        }
        return (score * multi) + "점";
    }
}
