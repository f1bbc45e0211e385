/*
 * Fills a leaderboard screen from ranking entries held on MyGoogle.Instance: one row for the
 * current user and one row per top entry, each with an avatar, rank, name and score. The Back and
 * Home keys, like the main button, return to the Common scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class RankManager : MonoBehaviour 
{
	public Image imgUser;
	public Text txtUserRank;
	public Text txtUserName;
	public Text txtUserScore;

	public Image[] imgRanker;
	public Text[] txtRankerRank;
	public Text[] txtRankerName;
	public Text[] txtRankerScore;

	// Use this for initialization
	void Start () 
	{
		

	}

	void GetGoogleRanking()
	{
		// Row i of every UI array is filled from rankTop[i], so each array needs at least
		// rankTop.Count slots.
		for (int i = 0; i < MyGoogle.Instance.rankTop.Count; i++)
		{
			// Takes the 64×64 region at the texture's lower-left corner with a centred pivot, so
			// each avatar texture must be at least that size.
			imgRanker[i].sprite = Sprite.Create (MyGoogle.Instance.rankTop[i].image, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
			txtRankerRank[i].text =	MyGoogle.Instance.rankTop[i].rank + "위";
			txtRankerName[i].text = MyGoogle.Instance.rankTop[i].name + "";
			txtRankerScore[i].text = MyGoogle.Instance.rankTop[i].score + "점";
		}
	}

	void GetUserScore()
	{
		imgUser.sprite = Sprite.Create (MyGoogle.Instance.rankUser.image, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		txtUserRank.text =	MyGoogle.Instance.rankUser.rank + "위";
		txtUserName.text = MyGoogle.Instance.rankUser.name;
		txtUserScore.text = MyGoogle.Instance.rankUser.score + "점";
	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("Common");
			return;
		}		
	}

	public void BtnMain()
	{
		SceneManager.LoadScene("Common");
	}

	public void BtnGame()
	{
	}
}
