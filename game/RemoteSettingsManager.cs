/*
 * Keeps a set of typed settings in sync with Unity's RemoteSettings service and caches each value
 * in PlayerPrefs under a "RemoteSettings_" prefix, so a later session starts from the last value
 * it fetched. Callers register a key with a default and an optional callback, and any cached value
 * replaces the default at registration. When RemoteSettings raises Updated, each fetched key that
 * is registered is read as its stored type. Only a changed value is saved, stored and passed to
 * the callback. Fetches are requested by a repeating coroutine and when the app resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemoteSettingsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several instances exist, the one that awakened last is held.
    /// </summary>
    public static RemoteSettingsManager instance;

    /// <summary>
    /// Checked after each wait in Ping; once it is false at a check, the loop ends and the shown
    /// code does not restart it.
    /// </summary>
    public bool enablePing = true;
    /// <summary>
    /// Seconds between fetch requests; at 1.0, about one request is made per second while pinging
    /// is enabled.
    /// </summary>
    public float pingTime = 1.0f;

    /// <summary>
    /// One entry per key; Value holds a boxed value whose runtime type matches the entry's Type,
    /// which the unboxing casts in OnUpdate depend on.
    /// </summary>
    Dictionary<string, RemoteSettingsObject> dataStore = new Dictionary<string, RemoteSettingsObject>();

    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }
    
    void Start()
    {
        // Removed again in OnDestroy so the static event never calls into a destroyed component.
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(OnUpdate);
        StartCoroutine(Ping());
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= OnUpdate;
    }

    void OnApplicationPause(bool hasLostFocus)
    {
        // Unity passes false on resume, so a fetch is requested to pick up settings changed while
        // paused.
        if (!hasLostFocus)
        {
            RemoteSettings.ForceUpdate();
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    /// <summary>
    /// A cached value wins over the passed default, and the callback fires at once with it; with no
    /// cache, the callback waits for a remote change. Example: default 5 with cache 8 stores 8 and
    /// calls back with 8, and a later fetch of 8 makes no call.
    /// </summary>
    public void Register(string key, int value, System.Action<int> callback = null)
    {
        if(PlayerPrefs.HasKey("RemoteSettings_" + key))
        {
            value = PlayerPrefs.GetInt("RemoteSettings_" + key);
            if(callback != null) { callback.Invoke(value); }
        }
        RemoteSettingsObject obj = new RemoteSettingsObject(key, value, callback);
        RegisterRSO(obj);
    }
    public void Register(string key, float value, System.Action<float> callback = null)
    {
        if (PlayerPrefs.HasKey("RemoteSettings_" + key))
        {
            value = PlayerPrefs.GetFloat("RemoteSettings_" + key);
            if (callback != null) { callback.Invoke(value); }
        }
        RemoteSettingsObject obj = new RemoteSettingsObject(key, value, callback);
        RegisterRSO(obj);
    }
    public void Register(string key, bool value, System.Action<bool> callback = null)
    {
        if (PlayerPrefs.HasKey("RemoteSettings_" + key))
        {
            // Bools are cached as ints, with 1 meaning true, matching how OnUpdate writes them.
            value = PlayerPrefs.GetInt("RemoteSettings_" + key) == 1 ? true : false;
            if (callback != null) { callback.Invoke(value); }
        }
        RemoteSettingsObject obj = new RemoteSettingsObject(key, value, callback);
        RegisterRSO(obj);
    }
    public void Register(string key, string value, System.Action<string> callback = null)
    {
        if (PlayerPrefs.HasKey("RemoteSettings_" + key))
        {
            value = PlayerPrefs.GetString("RemoteSettings_" + key);
            if (callback != null) { callback.Invoke(value); }
        }
        RemoteSettingsObject obj = new RemoteSettingsObject(key, value, callback);
        RegisterRSO(obj);
    }

    /// <summary>
    /// Registering a key again replaces its entry, dropping the previous callback and value.
    /// </summary>
    void RegisterRSO(RemoteSettingsObject rso)
    {
        if (dataStore.ContainsKey(rso.Key))
        {
            dataStore.Remove(rso.Key);
        }
        dataStore.Add(rso.Key, rso);
    }

    void OnUpdate()
    {
        // Only fetched keys are checked, so a registered key missing remotely keeps its current
        // value.
        string[] keys = RemoteSettings.GetKeys();

        foreach (string key in keys)
        {
            RemoteSettingsObject rso;
            if (dataStore.TryGetValue(key, out rso))
            {
                switch (rso.Type)
                {
                    case RemoteSettingsObject.RemoteType.Int:
                        // The current value is the fallback, so if the read returns it, nothing is
                        // saved or called.
                        int newValue = RemoteSettings.GetInt(key, (int)rso.Value);
                        if (newValue != (int)rso.Value)
                        {
                            PlayerPrefs.SetInt("RemoteSettings_" + key, newValue);
                            // dataStore[key] is the same object as rso, so this updates the entry
                            // that later comparisons use.
                            dataStore[key].Value = newValue;
                            if (rso.callbackInt != null)
                            {
                                rso.callbackInt.Invoke(newValue);
                            }
                        }
                        break;
                    case RemoteSettingsObject.RemoteType.Float:
                        float newValueFloat = RemoteSettings.GetFloat(key, (float)rso.Value);
                        // Floats are compared exactly, so any difference at all counts as a change
                        // and is saved.
                        if (newValueFloat != (float)rso.Value)
                        {
                            PlayerPrefs.SetFloat("RemoteSettings_" + key, newValueFloat);
                            dataStore[key].Value = newValueFloat;
                            if (rso.callbackFloat != null)
                            {
                                rso.callbackFloat.Invoke(newValueFloat);
                            }
                        }
                        break;
                    case RemoteSettingsObject.RemoteType.String:
                        string newValueString = RemoteSettings.GetString(key);
                        if (newValueString != (string)rso.Value)
                        {
                            PlayerPrefs.SetString("RemoteSettings_" + key, newValueString);
                            dataStore[key].Value = newValueString;
                            if (rso.callbackString != null)
                            {
                                rso.callbackString.Invoke(newValueString);
                            }
                        }
                        break;
                    case RemoteSettingsObject.RemoteType.Bool:
                        bool newValueBool = RemoteSettings.GetBool(key);
                        if (newValueBool != (bool)rso.Value)
                        {
                            int newValueBoolInt = newValueBool ? 1 : 0;
                            PlayerPrefs.SetInt("RemoteSettings_" + key, newValueBoolInt);
                            dataStore[key].Value = newValueBool;
                            if (rso.callbackBool != null)
                            {
                                rso.callbackBool.Invoke(newValueBool);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

    IEnumerator Ping()
    {
        // Waits first, so the first forced fetch comes pingTime seconds after Start.
        yield return new WaitForSeconds(pingTime);
        if (enablePing)
        {
            RemoteSettings.ForceUpdate();
            // Starts a fresh coroutine rather than looping, so each cycle repeats the enablePing
            // check.
            StartCoroutine(Ping());
        }
    }
}

/// <summary>
/// Holds one typed setting; only the callback field matching Type is set, and the rest stay null.
/// </summary>
public class RemoteSettingsObject
{
    public enum RemoteType
    {
        Int,
        Float,
        String,
        Bool
    }

    public string Key;
    public RemoteType Type;
    public System.Object Value;

    public System.Action<int> callbackInt;
    public System.Action<float> callbackFloat;
    public System.Action<bool> callbackBool;
    public System.Action<string> callbackString;


    /// <summary>
    /// The callback argument's static type picks the overload and so fixes Type; Register always
    /// passes a typed callback, even a null one, so the choice is made at compile time.
    /// </summary>
    public RemoteSettingsObject(string key, System.Object value, System.Action<int> callback = null)
    {
        Key = key;
        Type = RemoteType.Int;
        Value = value;
        callbackInt = callback;
        callbackFloat = null;
        callbackBool = null;
        callbackString = null;
    }

    public RemoteSettingsObject(string key, System.Object value, System.Action<float> callback = null)
    {
        Key = key;
        Type = RemoteType.Float;
        Value = value;
        callbackFloat = callback;
        callbackInt = null;
        callbackBool = null;
        callbackString = null;
    }

    public RemoteSettingsObject(string key, System.Object value, System.Action<string> callback = null)
    {
        Key = key;
        Type = RemoteType.String;
        Value = value;
        callbackString = callback;
        callbackInt = null;
        callbackFloat = null;
        callbackBool = null;
    }

    public RemoteSettingsObject(string key, System.Object value, System.Action<bool> callback = null)
    {
        Key = key;
        Type = RemoteType.Bool;
        Value = value;
        callbackBool = callback;
        callbackInt = null;
        callbackFloat = null;
        callbackString = null;
    }
}
