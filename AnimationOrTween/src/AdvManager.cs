/*
 * Shows banner and interstitial ads based on game state changes. Awake builds one shared ad
 * request and subscribes to the GameManager status event. Start runs a connection test, and only
 * when online does it create both ad objects. After that, HandleOnStatusChange shows or hides the
 * banner, and on some STARTING transitions it shows the interstitial after a short delay. Closing
 * an interstitial triggers a reload, so the next one is ready.
 */
using System;
using UnityEngine;
using RENSATO.WP8.AdMob;

public class AdvManager : MonoBehaviour
{
    /// <summary>
    /// The interstitial is considered only when the STARTING counter is a multiple of this; with 5,
    /// that is the 1st, 6th and 11th start.
    /// </summary>
    private const int respawnStep = 5;

    public static int advHeightPx = 90;

    private static string AD_BANNER_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
    private static string AD_INTERSTITIAL_UNIT_ID = "ca-app-pub-0000000000000000/1111111111";

    /// <summary>
    /// This is incremented after the modulo check, so the very first STARTING (count 0) is already
    /// eligible.
    /// </summary>
    private int _countAdvInter = 0;
    private AdView _adv;
    private InterstitialAd _advInt;
    private AdRequest _advReq;

    private void Awake()
    {
        _advReq = new AdRequest(false);
        GameManager.OnStatusChange += HandleOnStatusChange;
    }

    private void OnDestroy()
    {
        // Removing the handler from the static event matters, because otherwise the event keeps
        // calling this destroyed component.
        GameManager.OnStatusChange -= HandleOnStatusChange;
    }

    private void Start()
    {
        _InitAdv();
    }

    private void Update()
    {
    }

    private void _InitAdv()
    {
        http.TestConnection((online) =>
        {
            // When offline, nothing is created here. A later _LoadBanner call from a status change
            // still creates the banner, but _advInt stays null, so the delayed Show check skips
            // it.
            if (!online)
            {
                return;
            }

            _LoadBanner();
            _LoadInterstitial();
        });
    }

    private void HandleOnStatusChange(GameManager.GameStates state, GameManager.GameStates from)
    {
        switch (state)
        {
            case GameManager.GameStates.STARTING:
                _LoadBanner();

                if (_countAdvInter % respawnStep == 0)
                {
                    Utils.CallDelayCoroutine(() => {
                        // The status is read again after the 0.7 s delay because it may have moved
                        // on. The captured `from` requires that this start follows ENDED.
                        if (_advInt != null && GameManager.Status == GameManager.GameStates.STARTING && from == GameManager.GameStates.ENDED)
                            _advInt.Show();
                    }, 0.7f);
                }

                _countAdvInter++;

                break;

            case GameManager.GameStates.STARTED:
            case GameManager.GameStates.ENDING:
            case GameManager.GameStates.ENDED:
                _LoadBanner();
                break;

            default:
                if (_adv != null)
                    _adv.Hide();
                break;
        }
    }

    private void onAdLoaded(object sender, EventArgs args)
    {
    }

    private void onInterstitialClosed(object sender, EventArgs args)
    {
        D.L("onInterstitialClosed");

        _LoadInterstitial();
    }

    private void _LoadBanner()
    {
        // The first call creates, loads and hides the banner, so it only becomes visible on a
        // later call that takes the Show branch.
        if (_adv == null)
        {
            _adv = new AdView(AD_BANNER_UNIT_ID, AdFormats.SmartBanner, VerticalAlignment.Top,
                OnAdReceived: ad => onAdLoaded(ad, EventArgs.Empty));
            _adv.LoadAd(_advReq);
            _adv.Hide();
        }
        else
        {
            _adv.Show();
        }
    }

    private void _LoadInterstitial()
    {
        if (_advInt == null)
        {
            _advInt = new InterstitialAd(AD_INTERSTITIAL_UNIT_ID,
                OnDismissingOverlay: ad => onInterstitialClosed(ad, EventArgs.Empty));
            _advInt.LoadAd(_advReq);
        }
        else
        {
            // Each dismissal reloads the existing interstitial, so the next Show has fresh
            // content.
            _advInt.LoadAd(_advReq);
        }
    }
}
