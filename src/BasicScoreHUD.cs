/*
 * Keeps a score HUD current from string messages for the score, the high score and the high
 * scorer's name. It lays out a row from right to left: the high score label, then the name to its
 * left, then the crown to the left of the name. Each step measures a label's printed width, scales
 * it by the label's local x scale and places the next element 5 units further left. Layout reruns
 * on each high score or name change and on unpause. Listeners are added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;

public class BasicScoreHUD : MonoBehaviour
{
    public UILabel highscoreLabel;
    public UILabel scoreLabel;
    public UILabel topScoreNameLabel;
    public GameObject crownImage;

    private void OnDestroy()
    {
        Messenger<string>.RemoveListener("highscore", new Callback<string>(this.OnHighscoreUpdate));
        Messenger<string>.RemoveListener("currentScore", new Callback<string>(this.OnScoreUpdate));
        Messenger<string>.RemoveListener("setHighScoreName", new Callback<string>(this.OnHighscoreNameUpdate));
        Messenger.RemoveListener("GameUnpaused", new Callback(this.OnUnpause));
    }

    private void OnHighscoreNameUpdate(string scorerName)
    {
        this.topScoreNameLabel.text = scorerName;
        this.SetupHighScoreNamePosition();
    }

    private void OnHighscoreUpdate(string highscore)
    {
        this.highscoreLabel.text = highscore;
        this.SetupHighScoreNamePosition();
    }

    private void OnScoreUpdate(string score)
    {
        this.scoreLabel.text = score;
    }

    private void OnUnpause()
    {
        this.SetupHighScoreNamePosition();
    }

    private void SetupCrownImage()
    {
        Vector3 localPosition = this.topScoreNameLabel.gameObject.transform.localPosition;
        // The printed size is in font units, and multiplying by localScale.x gives the label's
        // width in its parent's space. Example: width 12 at scale 20 is 240, so a name at x = 100
        // puts the crown at 100 − 240 − 5 = −145.
        Vector2 nameSize = this.topScoreNameLabel.font.CalculatePrintedSize(this.topScoreNameLabel.text, true, UIFont.SymbolStyle.Uncolored);
        nameSize.x *= this.topScoreNameLabel.gameObject.transform.localScale.x;
        Vector3 crownPosition = this.crownImage.transform.localPosition;
        crownPosition.x = (localPosition.x - nameSize.x) - 5f;
        this.crownImage.transform.localPosition = crownPosition;
    }

    private void SetupHighScoreNamePosition()
    {
        Vector3 localPosition = this.highscoreLabel.gameObject.transform.localPosition;
        Vector2 highscoreSize = this.highscoreLabel.font.CalculatePrintedSize(this.highscoreLabel.text, true, UIFont.SymbolStyle.Uncolored);
        highscoreSize.x *= this.highscoreLabel.gameObject.transform.localScale.x;
        // Example: a high score at x = 300 with a scaled width of 180 puts the name at 300 − 5 −
        // 180 = 115.
        float nameX = (localPosition.x - 5f) - highscoreSize.x;
        Vector3 namePosition = this.topScoreNameLabel.transform.localPosition;
        namePosition.x = nameX;
        this.topScoreNameLabel.transform.localPosition = namePosition;
        // The crown is placed from the name's new x, so this has to run after the name has moved.
        this.SetupCrownImage();
    }

    private void Start()
    {
        Messenger<string>.AddListener("currentScore", new Callback<string>(this.OnScoreUpdate));
        Messenger<string>.AddListener("highscore", new Callback<string>(this.OnHighscoreUpdate));
        Messenger<string>.AddListener("setHighScoreName", new Callback<string>(this.OnHighscoreNameUpdate));
        Messenger.AddListener("GameUnpaused", new Callback(this.OnUnpause));
        // The score starts at "0", and layout runs once with whatever text the labels already
        // hold.
        this.OnScoreUpdate("0");
        this.SetupHighScoreNamePosition();
    }

    private void Update()
    {
    }
}
