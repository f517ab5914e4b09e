/*
 * Runs a timing game in which a player circle pulses around the size of a fixed shadow circle, and
 * a tap scores only when the two sizes nearly match. Each round picks a new shadow size and
 * animates both circles in with DOTween, then loops the player's pulse until try_score stops every
 * tween and compares the scales. A hit raises the score, speeds up the pulse and starts the next
 * round after a short delay. A miss opens the game-over panel, where the first continue is free
 * and later ones need a rewarded video through AdManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using Firebase.Analytics;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject shadow_object, player_object;
    public Image bg_image;
    public GameObject player_effect_object;

    float goal_scale, min_player_scale, max_player_scale;

    float scale_interval = 0.2f;

    public TextMeshProUGUI score_text;
    public float speed = 4f;
    int score = 0;

    public GameObject panel, game_over_panel, pause_panel, panel_bg;

    public TextMeshProUGUI continue_text;
    public Image continue_img;

    private Color[] bg_colors = { new Color(135, 58, 97, 255) / 255f, new Color(170, 1, 20, 255) / 255f, new Color(81, 255, 202, 255) / 255f, new Color(199, 257, 67, 255) / 255f, new Color(242, 255, 98, 255) / 255f, new Color(132, 224, 255, 255) / 255f, new Color(152, 7, 30, 255) / 255f, new Color(255, 118, 0, 255) / 255f, new Color(255, 255, 255, 255) / 255f };
    private int bg_index = 0;

    /// <summary>
    /// True until the free continue is used; after that, each continue needs a rewarded video.
    /// </summary>
    private bool continue_chance = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        FirebaseAnalytics.SetCurrentScreen("Game", "Game");
        initializing_circles();
    }

    void initializing_circles()
    {
        panel.SetActive(true);

        Color color = player_object.GetComponent<SpriteRenderer>().color;

        // Random.Range with floats can return either bound, so the shadow size lies between 0.2
        // and 1.3; for 0.5 the pulse runs from 0.3 to 0.7.
        goal_scale = Random.Range(0.2f, 1.3f);

        set_minmax_scales();

        Sequence my_sequence = DOTween.Sequence();

        my_sequence.Append(player_object.GetComponent<SpriteRenderer>().DOColor(new Color(color.r, color.g, color.b, 0.8f), 0.1f));
        my_sequence.Append(shadow_object.GetComponent<Transform>().DOScale(goal_scale, 0.5f).SetEase(Ease.OutBounce));
        my_sequence.Append(player_object.GetComponent<Transform>().DOScale(min_player_scale, 0.5f).SetEase(Ease.OutBack));
        my_sequence.Append(player_object.GetComponent<SpriteRenderer>().DOColor(new Color(color.r, color.g, color.b, 1f), 0.1f));

        // The looping pulse starts only once this intro has finished, and sequence then hides
        // panel again.
        my_sequence.Play().OnComplete(sequence);
    }

    void set_minmax_scales()
    {
        min_player_scale = goal_scale - scale_interval;
        max_player_scale = goal_scale + scale_interval;
    }

    void sequence()
    {
        Color color = player_object.GetComponent<SpriteRenderer>().color;

        Sequence my_sequence = DOTween.Sequence();

        // One cycle has four scale legs of speed/2 seconds each plus two 0.1-second fades, going
        // min to goal to max to goal to min; at speed 4 a cycle takes 8.2 seconds.
        my_sequence.Append(player_object.GetComponent<Transform>().DOScale(goal_scale, speed / 2f).SetEase(Ease.Linear));
        my_sequence.Append(player_object.GetComponent<SpriteRenderer>().DOColor(new Color(color.r, color.g, color.b, 0.7f), 0.1f));
        my_sequence.Append(player_object.GetComponent<Transform>().DOScale(max_player_scale, speed / 2f).SetEase(Ease.Linear));
        my_sequence.Append(player_object.GetComponent<Transform>().DOScale(goal_scale, speed / 2f).SetEase(Ease.Linear));
        my_sequence.Append(player_object.GetComponent<SpriteRenderer>().DOColor(new Color(color.r, color.g, color.b, 1f), 0.1f));
        my_sequence.Append(player_object.GetComponent<Transform>().DOScale(min_player_scale, speed / 2f).SetEase(Ease.Linear));

        // -1 repeats the cycle until try_score kills all tweens.
        my_sequence.SetLoops(-1);

        my_sequence.Play();

        panel.SetActive(false);
    }

    public void try_score()
    {
        panel.SetActive(false);

        // Stops every running tween, the endless pulse included, so the player's scale stays where
        // the tap caught it before it is compared.
        DOTween.KillAll(false);

        // A hit needs the x scales to differ by less than 0.025, as with a shadow of 0.80 and a
        // player of 0.82.
        if (Mathf.Abs(shadow_object.GetComponent<Transform>().localScale.x - player_object.GetComponent<Transform>().localScale.x) < 0.025f)
        {
            score++;
            score_text.text = score.ToString();

            // Every third point lowers speed by 0.3, which shortens each pulse leg by 0.15
            // seconds; once speed is 0.7 or less it is held at 0.6.
            if (score % 3 == 0)
            {
                speed -= 0.3f;
            }

            if (speed <= 0.7)
            {
                speed = 0.6f;
            }

            // Every seventh point fades to the next color; the pre-increment means index 0 is
            // never applied here, and the last color stays once it is reached.
            if(score % 7 == 0 && bg_index < (bg_colors.Length - 1))
            {
                bg_image.DOColor(bg_colors[++bg_index], 1f);
            }
            
            Color color = player_object.GetComponent<SpriteRenderer>().color;

            // The effect circle copies the player's size and color, then grows and fades out as a
            // hit flash.
            player_effect_object.GetComponent<Transform>().localScale = player_object.GetComponent<Transform>().localScale;
            player_effect_object.GetComponent<SpriteRenderer>().color = player_object.GetComponent<SpriteRenderer>().color;
            player_effect_object.GetComponent<Transform>().DOScale(max_player_scale + 0.3f, 2);
            player_effect_object.GetComponent<SpriteRenderer>().DOColor(new Color(color.r, color.g, color.b, 0), 0.6f);
            StartCoroutine("delay_initialize");
        }
        else
        {
            open_game_over_panel();
        }
    }

    IEnumerator delay_initialize()
    {
        yield return new WaitForSeconds(0.3f);
        initializing_circles();
    }

    public void open_game_over_panel()
    {
        // Integer Random.Range excludes 100, so 30 of its 100 possible values show an
        // interstitial.
        if(Random.Range(0, 100) < 30)
        {
            AdManager.instance.ShowInterstitial();
        }

        if (!continue_chance)
        {
            continue_text.text = "WATCH AND CONTINUE";
            continue_img.sprite = Resources.Load<Sprite>("reward");
        }


        if (PlayerPrefs.GetInt("high_score", 0) < score)
        {
            PlayerPrefs.SetInt("high_score", score);
            FirebaseAnalytics.LogEvent("Score", score.ToString(), 1);
        }

        game_over_panel.SetActive(true);
        panel_bg.SetActive(true);
        game_over_panel.GetComponent<RectTransform>().DOScale(1, 0.6f).SetEase(Ease.OutExpo);
        panel_bg.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.6f), 0.6f);
    }

    public void open_pause_panel()
    {
        DOTween.PauseAll();
        pause_panel.SetActive(true);
        panel_bg.SetActive(true);
        pause_panel.GetComponent<RectTransform>().DOScale(1, 0.6f).SetEase(Ease.OutExpo);
        panel_bg.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0.6f), 0.6f);
    }

    public void close_pause_panel()
    {
        
        pause_panel.GetComponent<RectTransform>().DOScale(0, 0.3f).SetEase(Ease.InExpo).OnComplete(delegate { pause_panel.SetActive(false); });
        panel_bg.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.2f).OnComplete(delegate { panel_bg.SetActive(false); });
        DOTween.PlayAll();
    }

    public void try_again()
    {

        if (!continue_chance)
        {
            //Video dene  
            FirebaseAnalytics.LogEvent("Continue", "Video Try", 1);
            // The reward handler in AdManager calls continue_again when the video pays out.
            AdManager.instance.ShowRewardedVideo();
        }
        else
        {
            //bedava dene
            FirebaseAnalytics.LogEvent("Continue", "First Try", 1);
            continue_again();
            continue_chance = false;
        }
    }

    public void continue_again()
    {
        game_over_panel.GetComponent<RectTransform>().DOScale(0, 0.3f).SetEase(Ease.InExpo).OnComplete(delegate { game_over_panel.SetActive(false); });
        panel_bg.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.2f).OnComplete(delegate { panel_bg.SetActive(false); });
        // Continuing keeps the score and speed but starts a new round with a fresh shadow size.
        initializing_circles();
    }

    public void replay()
    {
        FirebaseAnalytics.LogEvent("Game", "New Game", 1);
        // Reloading the scene builds a new GameManager, which resets the score, speed, background
        // color and free continue.
        SceneManager.LoadScene("game");
    }

    public void exit()
    {
        FirebaseAnalytics.LogEvent("Game", "Exit", 1);
        SceneManager.LoadScene("menu");
    }
}
