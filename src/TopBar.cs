/*
 * Counts the displayed coin total toward the stored one, starting from 0, so changes roll instead
 * of jumping. It takes at most one step every 0.05 seconds, and each step matches the order of
 * magnitude of the remaining gap.
 */
using UnityEngine;

public class TopBar : MonoBehaviour 
{
    public UILabel coinsLabel;
    private int coins;
    private float timer;
    private int diff;

    private void Update()
    {
        if (coins != PlayerPrefs.GetInt("coinsTotal", 500))
        {
            timer += Time.deltaTime;
            if (timer > 0.05f)
			{
				diff = PlayerPrefs.GetInt("coinsTotal", 500) - coins;

				// For example, with 1000 shown and 1250 stored, steps of 100 reach 1200, then five
				// steps of 10 land exactly on 1250; a step never exceeds the gap.
				if (Mathf.Abs(diff) <= 10)
                {
					coins += diff > 0 ? 1 : -1;
                }
				else if (Mathf.Abs(diff) <= 100)
                {
					coins += diff > 0 ? 10 : -10;
                }
                else if (Mathf.Abs(diff) <= 1000)
                {
					coins += diff > 0 ? 100 : -100;
                }
				else if (Mathf.Abs(diff) <= 10000)
				{
					coins += diff > 0 ? 1000 : -1000;
				}
				else if (Mathf.Abs(diff) <= 100000)
				{
					coins += diff > 0 ? 10000 : -10000;
				}
				else
				{
					coins += diff > 0 ? 100000 : -100000;
				}

                timer = 0;
            }
        }
        else
        {
            timer = 0;
        }
        coinsLabel.text = coins.ToString();
    }
}
