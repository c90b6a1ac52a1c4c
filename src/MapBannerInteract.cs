/*
 * Runs a map banner button: a click logs it, clears the logging pause flag and opens a fixed
 * community page. On start and on each pause or resume, a coroutine asks each listed server in
 * turn for a JSON object of string pairs. It stores a device-specific app link in custom player
 * prefs and stops at the first server that yields one. Keys are matched by substring, and a key
 * holding the device word plus the com word wins over one holding the device word plus the default
 * word.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MapBannerInteract : MonoBehaviour
{
    private const string DEFAULT = "default";
    private const string IPHONE_KEY = "phone";
    private const string IPAD_KEY = "pad";
    private const string COM_KEY = "com";
    private const string APPLICATION_LINK_KEY = "appLinkKey";

    private const string DEFAULT_IPAD_LINK = "https://itunes.apple.com/us/app/idYOUR_IPAD_APP_ID?mt=8";
    private const string DEFAULT_IPHONE_LINK = "https://itunes.apple.com/us/app/idYOUR_IPHONE_APP_ID?mt=8";

    private List<string> urls = new List<string>
    {
        "http://203.0.113.10/runner-banner.txt",
        "http://203.0.113.11/runner-banner.txt"
    };

    private Button button;
    /// <summary>
    /// Fetches the Button on first use and caches it, so OnEnable can subscribe even before Start
    /// runs.
    /// </summary>
    private Button Button
    {
        get
        {
            if(button == null)
            {
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    private string AppLink
    {
        get
        {
            return CustomPlayerPrefs.GetString(APPLICATION_LINK_KEY, string.Empty);
        }
        set
        {
            CustomPlayerPrefs.SetString(APPLICATION_LINK_KEY, value, true);
        }
    }

    private string DefaultLink
    {
        get
        {
            return GameStateMachine.IsIpad() ? DEFAULT_IPAD_LINK : DEFAULT_IPHONE_LINK;
        }
    }

    private void Start()
    {
        StartCoroutine("DownloadTextFile");
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so each enabled period holds one subscription.
        Button.onClick.AddListener(BannerClicked);
    }

    private void OnDisable()
    {
        Button.onClick.RemoveListener(BannerClicked);
    }

    private void BannerClicked()
    {
        DlogManager.DlogButtonOnClick("Map.Banner");
        DlogManager.dlogPauseInfo = false;
        Application.OpenURL("https://community.example/game-community?fref=ts");
    }

    private IEnumerator DownloadTextFile()
    {
        yield return null;
        foreach(string url in urls)
        {
            using (WWW link = new WWW(url))
            {
                yield return link;
                // A transport error or an empty body moves on to the next server.
                if (!string.IsNullOrEmpty(link.error) || link.text.Equals(string.Empty))
                {
                    continue;
                }

                // The body must be a flat JSON object of strings; malformed JSON makes JsonConvert
                // throw, which ends the coroutine.
                Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(link.text);

                if (dict != null)
                {
                    var keysList = new List<string>(dict.Keys);

                    // On an iPad both searches look for the pad word, otherwise the phone word;
                    // Find returns the first matching key or null, so a reply holding both pad_com
                    // and pad_default stores the pad_com value.
                    string defaultKey = keysList.Find(x => x.Contains(GameStateMachine.IsIpad() ? IPAD_KEY : IPHONE_KEY) && x.Contains(DEFAULT));
                    string comKey = keysList.Find(x => x.Contains(GameStateMachine.IsIpad() ? IPAD_KEY : IPHONE_KEY) && x.Contains(COM_KEY));

                    if (comKey != null && !comKey.Equals(string.Empty) && dict.ContainsKey(comKey))
                    {
                        AppLink = dict[comKey];
                        break;
                    }
                    else if (defaultKey != null && !defaultKey.Equals(string.Empty) && dict.ContainsKey(defaultKey))
                    {
                        AppLink = dict[defaultKey];
                        break;
                    }
                }
            }
        }
    }

    private void OnApplicationPause(bool paused)
    {
        StartCoroutine("DownloadTextFile");
    }
}
