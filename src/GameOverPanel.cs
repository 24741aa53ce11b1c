/*
 * Fills the game-over panel with the cause of death, the comma-grouped score and high score, the
 * survived time, the maximum combo and the destroyed count, and shows the high-score label only
 * for a new record. It then starts a coroutine that copies the score to the system clipboard on
 * presses of C, with a different label text each time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOverPanel : MonoBehaviour
{
    public Text score_text_panel;
    public Text high_score_text_panel;
    public Text cause_of_die_text_panel;
    public Text high_score_label;
    public Text copy_score_label;
    public Text additional_information;

    public void Show(string cause_of_die, System.Numerics.BigInteger high_score, System.Numerics.BigInteger score, bool is_highscore, ulong max_combo, int destroyed_warajimusi, float survived_time)
    {
        gameObject.SetActive(true);
        cause_of_die_text_panel.text = cause_of_die;
        score_text_panel.text = "得点:" + SeparateByComma(score.ToString());
        high_score_text_panel.text = "最高得点:" + SeparateByComma(high_score.ToString());
        high_score_label.gameObject.SetActive(is_highscore);
        // The survived time is shown to one decimal place, so 12.34 becomes 12.3.
        additional_information.text
            = "生き延びた時間:" + survived_time.ToString("0.0") + "秒"
            + " 最大コンボ数:" + max_combo.ToString()
            + " 爆殺したわらじむし:" + destroyed_warajimusi.ToString() + "匹";

        StartCoroutine("CopyToClipboardProc", score);
    }

    /// <summary>
    /// Inserts a comma wherever the number of remaining digits is a multiple of three, except after
    /// the last digit: "1234567" becomes "1,234,567".
    /// </summary>
    private string SeparateByComma(string str)
    {
        string result = string.Empty;
        for (int i = 0; i < str.Length; ++i)
        {
            result += str[i];
            if (((str.Length - i - 1) % 3 == 0) && (i != str.Length - 1))
            {
                result += ',';
            }
        }
        return result;
    }

    /// <summary>
    /// Each stage waits for a fresh C press and copies the plain digits without commas.
    /// </summary>
    private IEnumerator CopyToClipboardProc(System.Numerics.BigInteger score)
    {
        while (!Input.GetKeyDown(KeyCode.C))
        {
            yield return null;
        }
        GUIUtility.systemCopyBuffer = score.ToString();
        copy_score_label.text
            = "コピーしたよ。"
            + "メモ帳とかTwitetrとか貼り付けたい場所の入力エリアでコントロールキー+Vを押して貼り付けよう。";
        // Moving to the next frame keeps the same key press from satisfying the next wait, because
        // GetKeyDown stays true for the whole frame.
        yield return null;

        while (!Input.GetKeyDown(KeyCode.C))
        {
            yield return null;
        }
        GUIUtility.systemCopyBuffer = score.ToString();
        copy_score_label.text
            = "もう一回コピーしたよ。"
            + "貼り付けたいところで右クリックメニューの貼り付けを選んでも貼り付けられるよ。";
        yield return null;

        while (!Input.GetKeyDown(KeyCode.C))
        {
            yield return null;
        }
        string mata = "またまた";
        // From here every C press copies again, and the label prefix grows by one more repetition
        // each time.
        while (true)
        {
            while (!Input.GetKeyDown(KeyCode.C))
            {
                yield return null;
            }
            GUIUtility.systemCopyBuffer = score.ToString();
            copy_score_label.text = mata + "コピーしたよ。";
            mata += "また";
            yield return null;
        }
    }

}
