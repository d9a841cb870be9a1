/*
 * Static hub of parameterless game events. Callers use an On* method, which raises the matching
 * event only when at least one handler is subscribed, so raising an event with no subscribers does
 * nothing. The events are static, so subscribers need no reference to the component; the instance
 * field set in Awake is only a handle to the component itself. Handlers run synchronously in
 * subscription order, for example when DeathCollision raises PlayerDeath during its death
 * handling.
 */
using System;
using UnityEngine;

public class GameEvents : MonoBehaviour
{
	public static GameEvents instance;

	public delegate void EventHandler();
    
    public static event EventHandler PlayerDeath;

    public static event EventHandler NitroStart;
    public static event EventHandler NitroEnd;

    public static event EventHandler MagnetStart;
	public static event EventHandler MagnetEnd;

    public static event EventHandler SlowmoStart;
    public static event EventHandler SlowmoEnd;

    public static event EventHandler AdrenalineStart;

    public static event EventHandler OilStart;
    public static event EventHandler OilEnd;

    public static event EventHandler Pause;
    public static event EventHandler Resume;

    public static event EventHandler Revive;


    /// <summary>
    /// Each Awake overwrites instance, so with several components the last one to wake is kept.
    /// </summary>
    void Awake()
	{
		instance = this;
	}


    public static void OnPlayerDeath()
    {
        // An event with no handlers is null, and invoking it directly would throw
        // NullReferenceException.
        if (PlayerDeath != null)
        {
            PlayerDeath();
        }
    }



    public static void OnNitroStart()
    {
        if (NitroStart != null)
        {
            NitroStart();
        }
    }

    public static void OnNitroEnd()
    {
        if (NitroEnd != null)
        {
            NitroEnd();
        }
    }




    public static void OnMagnetStart()
    {
        if (MagnetStart != null)
        {
            MagnetStart();
        }
    }

	public static void OnMagnetEnd()
	{
		if (MagnetEnd != null)
		{
			MagnetEnd();
		}
	}




    public static void OnSlowmoStart()
    {
        if (SlowmoStart != null)
        {
            SlowmoStart();
        }
    }

    public static void OnSlowmoEnd()
    {
        if (SlowmoEnd != null)
        {
            SlowmoEnd();
        }
    }


    public static void OnAdrenalineStart()
    {
        if (AdrenalineStart != null)
        {
            AdrenalineStart();
        }
    }




    public static void OnOilStart()
    {
        if (OilStart != null)
        {
            OilStart();
        }
    }

    public static void OnOilEnd()
    {
        if (OilEnd != null)
        {
            OilEnd();
        }
    }





    public static void OnPause()
    {
        if (Pause != null)
        {
            Pause();
        }
    }

    public static void OnResume()
    {
        if (Resume != null)
        {
            Resume();
        }
    }




    public static void OnRevive()
    {
        if (Revive != null)
        {
            Revive();
        }
    }
}
