/*
 * Holds a BigInteger score and high score and shows them on two Text fields. AddScore and
 * SetHighScore only change values and set dirty flags. A coroutine started in Start redraws a text
 * only when its flag is set, checking every 0.1 s. Values of 50 or more digits are shown with
 * ToExponentNotationStringJP at 10 significant figures.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Numerics;

public class ScorePanel : MonoBehaviour {

    /// <summary>
    /// A 49-digit score is printed in full, while 50 digits switches to exponent form.
    /// </summary>
    const int displayScoreByExpNotationDigitCount = 50;
    const int expNotationNumOfSigntFigs = 10;
    public Text scoreText;
    public Text highScoreText;
    public string scoreLabel = "得点";
    public string highScoreLabel = "最高得点";

    public float add_score_wait_time = 1.0f;

    private BigInteger current_score_ = 0;
    private BigInteger high_score_ = 0;

    /// <summary>
    /// Both flags start true so the first coroutine pass draws both texts.
    /// </summary>
    bool is_score_updated_ = true;
    bool is_high_score_updated_ = true;
    bool is_high_score_ = false;

    //property
    public BigInteger high_score { get { return high_score_; } }
    public BigInteger current_score { get { return current_score_; } }
    public bool is_high_score { get { return is_high_score_; }}

	//public function
	public void AddScore( BigInteger score ){
		current_score_ += score;
		is_score_updated_ = true;
		
		if( current_score_ > high_score_ ){
			high_score_ = current_score_;
			is_high_score_ = true;
			is_high_score_updated_ = true;
		
			// 初めてハイスコアを超えたら点滅させて強調
			if( highScoreText.GetComponent<RGBColorfulizeWithMusic>() == null )
			{
				RGBColorfulizeWithMusic rgbColorfulizeWithMusic = highScoreText.gameObject.AddComponent<RGBColorfulizeWithMusic>();
				rgbColorfulizeWithMusic.switchTiming = RGBColorfulizeWithMusic.SwitchTiming.All;
			}
		}
	}
	public void SetHighScore( BigInteger score )
	{
		// Unlike AddScore, this neither compares with the current score nor sets is_high_score_.
		high_score_ = score;
		is_high_score_updated_ = true;
	}
    
    //start up
    void Start () {
		StartCoroutine("PanelUpdateProc");
	}

	IEnumerator PanelUpdateProc ()
	{
		for(;;){
			if( is_score_updated_ )
			{
				UpdateScoreText();
				is_score_updated_ = false;
			}
			if( is_high_score_updated_ )
			{
				UpdateHighScoreText();
				is_high_score_updated_ = false;
			}
		  
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void UpdateScoreText()
	{
		string score_str = scoreLabel + ":";
		string current_score_str = current_score_.ToString();
		if( current_score_str.Length < displayScoreByExpNotationDigitCount )
		{
			score_str += current_score_str;
		}
		else
		{
			score_str += current_score_.ToExponentNotationStringJP(expNotationNumOfSigntFigs);
		}
		scoreText.text = score_str;
	}

	private void UpdateHighScoreText()
	{
		string high_score_str = highScoreLabel + ":";
		string _high_score_str = high_score_.ToString();
		if( _high_score_str.Length < displayScoreByExpNotationDigitCount )
		{
			high_score_str += _high_score_str;
		}
		else
		{
			high_score_str += high_score_.ToExponentNotationStringJP(expNotationNumOfSigntFigs);
		}
		highScoreText.text = high_score_str;
	}
}
