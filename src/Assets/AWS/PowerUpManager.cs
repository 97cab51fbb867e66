/*
 * Holds the one power-up the player keeps in reserve and spends it on request. StorePowerUp
 * reparents the given power-up under this object and replaces any one already held.
 * TryUseAvailablePowerUp fires the held power-up only if IsReadyNow is true, reports the use to
 * the event manager and analytics, then empties the slot. Both paths raise the static
 * OnPowerUpChange event after the slot changes, so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour
{
    public delegate void AvailablePowerUpUpdate();
    public static event AvailablePowerUpUpdate OnPowerUpChange;

    public static PowerUpManager Instance;
    public PowerUp AvailablePowerUp;

    void Awake()
    {
        Instance = this;
        // Awake removes every subscriber from the static event, because static events outlive
        // scene objects. Anything that subscribes before this Awake runs is dropped.
        OnPowerUpChange = null;
    }
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void StorePowerUp(PowerUp p)
    {
        if (AvailablePowerUp != null)
        {
            AvailablePowerUp = null;
        }

        p.transform.parent = transform;
        AvailablePowerUp = p;
        if(OnPowerUpChange != null)
        {
            OnPowerUpChange();
        }
    }


    public bool TryUseAvailablePowerUp()
    {
        if (AvailablePowerUp != null)
        {
            if (AvailablePowerUp.IsReadyNow)
            {
                AvailablePowerUp.TriggerPowerUp();
                EventManager.Instance.FireEvent(EventType.USE_POWER_UP);
                if(GoogleAnalyticsV3.instance != null)
                {
                    GoogleAnalyticsV3.instance.LogEvent("Endless", "Use Power Up", AvailablePowerUp.Type.ToString(), 1);
                }

                Analytics.CustomEvent("Use Power Up", new Dictionary<string, object>
                {
                    { "Type", AvailablePowerUp.Type.ToString()},
                    { "SessionMoney", GameManager.Instance.CurrentSession.Money },
                    { "SessionScore", GameManager.Instance.CurrentSession.Score },
                    { "Costume", PlayerControl.Instance.m_Costume.ItemRealId }
                });

                // The slot is emptied only after the analytics calls have read
                // AvailablePowerUp.Type, so this line must stay after them.
                AvailablePowerUp = null;

                if (OnPowerUpChange != null)
                {
                    OnPowerUpChange();
                }
                return true;
            }
            else
            {
                // A held power-up that is not ready is kept; the button shakes instead.
                Button_AvailablePowerUp.Instance.Shake();
                return false;
            }
        }
        else
        {
            Debug.LogError("No power up to use");
            return false;
        }
    }
}
