// Stand-in for BxAds (the ad, rating, sharing and texts SDK, an ad service that is not rebuilt here).
// No ad is ever shown, so each call that would show one tells every listener at once that it closed;
// no rewarded ad is available; Prompt answers no; texts are their keys; properties are the defaults given.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IBXListener
{
    void onAdLoadClosed();
    void onAdWinClosed();
    void onAdLoseClosed();
    void onAdExitClosed();
    void onAdRewardedClosed();
}

public class BxAds
{
    private static BxAds s_instance;
    private readonly List<IBXListener> m_listeners = new List<IBXListener>();
    private string m_language = "en";

    public static BxAds GetInstance()
    {
        if (s_instance == null)
            s_instance = new BxAds();
        return s_instance;
    }

    public void AddListener(IBXListener listener)
    {
        m_listeners.Add(listener);
    }

    public void RemoveListener(IBXListener listener)
    {
        m_listeners.Remove(listener);
    }

    private void Tell(Action<IBXListener> call)
    {
        foreach (IBXListener listener in m_listeners.ToArray())
            call(listener);
    }

    public void OnLoaded()
    {
        Tell(l => l.onAdLoadClosed());
    }

    public void OnLose(bool win)
    {
        Tell(l => l.onAdLoseClosed());
    }

    public void OnExitGame()
    {
        Tell(l => l.onAdExitClosed());
    }

    public bool IsRewardedAdAvailableToShow()
    {
        return false;
    }

    public void ShowRewardedAd()
    {
    }

    public void Prompt(string title, string text, Action<bool> answer)
    {
        Console.WriteLine("prompt: " + title + " (answered no)");
        answer(false);
    }

    public string GetLanguageValue(string key)
    {
        return key;
    }

    public int GetIntProperty(string key, int defaultValue)
    {
        return defaultValue;
    }

    public string GetStringProperty(string key, string defaultValue)
    {
        return defaultValue;
    }

    public void SetApplicationLanguage(string language)
    {
        m_language = language;
    }

    public string GetApplicationLanguaje()
    {
        return m_language;
    }

    public bool ShowRate()
    {
        return true;
    }

    public void OnRate(string url)
    {
        Application.OpenURL(url);
    }

    public void OnShare(string text)
    {
        Console.WriteLine("share: " + text);
    }

    public void OnPurchaseCompleted()
    {
    }

    public void GPGLogin()
    {
    }

    public void HideGooglePlus()
    {
    }

    public void SetBannerPosition(int position)
    {
    }

    public void EnterGame()
    {
    }

    public void ExitGame()
    {
    }
}
