/*
 * Keeps a point value clamped to 0–100 in PlayerPrefs under "Point" and mirrors it on a label and
 * on the gauge's x scale (point / 100). Psi_Point, Hint01_Point, Hint02_Point and Answer_Point
 * spend points, the hint and answer ones only once per stage via PlayerPrefs flags keyed by stage
 * number. Drinks and ad callbacks restore points. Each caller sets pointrecover (and canrecover)
 * before Change, which saves the new value and picks a step count. TextChange reads the same
 * fields to animate the label and gauge over about half a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GaugeManager : MonoBehaviour {
    private int stage_num;

    private float now_point;
    private int frompoint;
    private float scalefrompoint;
    private float scaletime;

    private bool pointrecover = false;
    private bool canrecover = false;

    public UILabel psipoint;
    
    public GameObject psigauge;

    private float test_scale;

    private float use_scale;

	void Start () 
    {
        MovieAdCheck();
        MovieAdSkip();


        // Stage number is the scene name after its first five characters, e.g. "Stage3" gives 3; a
        // non-numeric remainder makes int.Parse throw.
        stage_num = int.Parse(SceneManager.GetActiveScene().name.Substring(5));

	    now_point = PlayerPrefs.GetInt("Point" , 0);

	    psipoint.text = now_point.ToString();

	    // now_point is a float, so 40 points gives an x scale of 0.4.
	    psigauge.GetComponent<Transform>().localScale = new Vector3(now_point / 100, 1f, 1f);

	}

    public void Change(int val)
    {
        int getpoint = PlayerPrefs.GetInt("Point", 0);

        frompoint = getpoint;
        // Start value of the animation, saved before val is added; dividing by 100f keeps the
        // fraction, e.g. 35 gives 0.35.
        scalefrompoint = (getpoint / 100f);

        getpoint = getpoint + val;
            
        // Clamp to 0–100, e.g. Answer_Point at 15 points applies -20 and stores 0.
        if (getpoint > 100)
        {
            getpoint = 100;
        }
        else if (getpoint < 0)
        {
            getpoint = 0;
        }

        now_point = getpoint;

        // scaletime is the number of one-point animation steps. When spending, it is from minus
        // to, e.g. 60 to 50 gives 10, and Change(0) gives 0, so no step runs. When recovering
        // without canrecover (the ad path), it runs up to 100. When recovering with canrecover, it
        // is the actual gain, e.g. 70 + 50 clamped to 100 gives 30.
        if (!pointrecover)
        {
            scaletime = frompoint - getpoint;
        }
        else if (!canrecover)
        {
            scaletime = 100 - frompoint;
        }
        else
        {
            scaletime = getpoint - frompoint;
        }

        PlayerPrefs.SetInt("Point", getpoint);

        GaugeMove();
	}

    public void Psi_Point()
    {
        // Spending requires at least one point; at 5 points the -10 clamps to 0 and the animation
        // counts down 5 steps.
        if (PlayerPrefs.GetInt("Point", 0) > 0)
        {
            pointrecover = false;
            Change(-10);
        }
    }

    public void Hint01_Point()
    {
        // Each hint or answer is charged once per stage; the "on" flag is written only when the
        // charge actually happened.
        if (PlayerPrefs.GetString("Hint01_St" + stage_num, "off") != "on")
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                pointrecover = false;
                Change(0);
                PlayerPrefs.SetString("Hint01_St" + stage_num, "on");
            }
        }
    }

    public void Hint02_Point()
    {
        if (PlayerPrefs.GetString("Hint02_St" + stage_num, "off") != "on")
        {
            if (PlayerPrefs.GetInt("Point", 0) > 0)
            {
                pointrecover = false;
                Change(-10);
                PlayerPrefs.SetString("Hint02_St" + stage_num, "on");
            }
        }
    }

    public void Answer_Point()
    {
        if (PlayerPrefs.GetString("Answer_St" + stage_num, "off") != "on")
        {
            // The answer needs more than 10 points, unlike the hints which need more than 0.
            if (PlayerPrefs.GetInt("Point", 0) > 10)
            {
                pointrecover = false;
                Change(-20);
                PlayerPrefs.SetString("Answer_St" + stage_num, "on");
            }
        }
    }

    public void DrinkRecover()
    {
        // Drinks come from a stored count under the key 缶; one is consumed only if the gauge is
        // not already full. canrecover is set here and not reset anywhere in this class, so it
        // stays true afterwards.
        if(PlayerPrefs.GetInt("缶" , 0) > 0)
        {
            if (PlayerPrefs.GetInt("Point", 0) != 100)
            {
                int hoge = PlayerPrefs.GetInt("缶", 0);

                hoge--;

                PlayerPrefs.SetInt("缶", hoge);

                pointrecover = true;
                canrecover = true;
                Change(50);
            }
        }
    }

    public void MovieAdCheck()
    {
        // Registers the finished and skipped ad callbacks, both of which refill the gauge with
        // Change(100); Start registers both.
        UnityAdsUtility.SetUnityAdsEventFinished(UnityAdsEventFinished);
    }
    void UnityAdsEventFinished()
    {
            pointrecover = true;
            Change(100);
    }

    public void MovieAdSkip()
    {
        UnityAdsUtility.SetUnityAdsEventSkipped(UnityAdsEventSkipped);

    }
    void UnityAdsEventSkipped()
    {
        pointrecover = true;
        Change(100);
    }

    public void GaugeMove()
    {
        StartCoroutine(TextChange());
    }

    private IEnumerator TextChange()
    {
        if (!pointrecover)
        {
            int i = 1;

            // Per-step scale decrement; e.g. 0.6 to 0.5 over 10 steps gives 0.01 per step, and the
            // label shows frompoint - i each step.
            var _scaletime1 = (scalefrompoint - (now_point / 100)) / scaletime;

            use_scale = scalefrompoint;

            while (i <= scaletime)
            {
                use_scale = use_scale - _scaletime1;

                psipoint.text = (frompoint - i).ToString();
                psigauge.GetComponent<Transform>().localScale = new Vector3(use_scale, 1f, 1f);
                // Each step waits 0.5 / scaletime seconds, so the whole animation takes about half
                // a second regardless of step count.
                yield return new WaitForSeconds(0.5f / scaletime);
                i++;
            }
        }
        else if (!canrecover)
        {
            int i = 1;

            // Ad refill path: steps the scale from the start fraction toward 1 while the label
            // counts up to 100.
            var _scaletime = (1 - scalefrompoint) / scaletime;

            test_scale = scalefrompoint;

            while (i <= scaletime)
            {
                test_scale = test_scale + _scaletime;

                psipoint.text = (frompoint + i).ToString();
                psigauge.GetComponent<Transform>().localScale = new Vector3(test_scale, 1f, 1f);
                yield return new WaitForSeconds(0.5f / scaletime);
                i++;
            }
        }
        else
        {
            int i = 1;

            // Drink path: steps toward the clamped new value, e.g. 0.7 to 1.0 over 30 steps adds
            // 0.01 each.
            var _scaletime = ((now_point / 100) - scalefrompoint) / scaletime;

            test_scale = scalefrompoint;

            while (i <= scaletime)
            {
                test_scale = test_scale + _scaletime;

                psipoint.text = (frompoint + i).ToString();
                psigauge.GetComponent<Transform>().localScale = new Vector3(test_scale, 1f, 1f);
                yield return new WaitForSeconds(0.5f / scaletime);
                i++;
            }
        }
    }
}
