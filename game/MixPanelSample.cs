/*
 * Assigns this install two sampling IDs on first run and keeps them in PlayerPrefs, so later runs
 * reuse them. It then decides in Awake whether mixPanelGO survives. The object is kept only when
 * the events ID is in 6..20 or the people ID is at most 1; otherwise it is destroyed.
 */
using UnityEngine;

public class MixPanelSample : MonoBehaviour
{
    public static int mixpanelEventsGeneratedID;
    public static int mixpanelPeopleGeneratedID;
    public static int mixpanelSamplerPeopleRange;
    public static int mixpanelSamplerEventsRange;

    public GameObject mixPanelGO;

    private void Awake()
    {
        mixpanelSamplerPeopleRange = 1;
        mixpanelSamplerEventsRange = 5;

        if (PlayerPrefs.HasKey("mixpanelGeneratedID"))
        {
            mixpanelEventsGeneratedID = PlayerPrefs.GetInt("mixpanelGeneratedID");
            Debug.Log("MPID already assigned : " + mixpanelEventsGeneratedID);
        }
        else
        {
            // Random.Range with integers excludes the upper bound, so this gives 1 to 100. An
            // install where the tutorial was already seen gets 0 instead.
            mixpanelEventsGeneratedID = Random.Range(1, 101);
            if (PlayerPrefs.HasKey("hasSeenTuto"))
            {
                Debug.Log("Override MPID, hasSeenTuto exists : " + mixpanelEventsGeneratedID);
                mixpanelEventsGeneratedID = 0;
            }
            PlayerPrefs.SetInt("mixpanelGeneratedID", mixpanelEventsGeneratedID);
        }
        
        if (PlayerPrefs.HasKey("mixpanelPeopleGeneratedID"))
        {
            mixpanelPeopleGeneratedID = PlayerPrefs.GetInt("mixpanelPeopleGeneratedID");
            Debug.Log("MPID already assigned : " + mixpanelPeopleGeneratedID);
        }
        else
        {
            mixpanelPeopleGeneratedID = Random.Range(1, 101);
            if (PlayerPrefs.HasKey("hasSeenTuto"))
            {
                Debug.Log("Override MPID, hasSeenTuto exists : " + mixpanelPeopleGeneratedID);
                mixpanelPeopleGeneratedID = 0;
            }
            PlayerPrefs.SetInt("mixpanelPeopleGeneratedID", mixpanelPeopleGeneratedID);
        }

        // shouldDestroy being true is what keeps the object. An events ID of 12 keeps it, while 50
        // with a people ID of 40 destroys it.
        bool shouldDestroy = false;
        if(mixpanelEventsGeneratedID > mixpanelSamplerEventsRange && mixpanelEventsGeneratedID <= 20)
        {
            shouldDestroy = true;
        }
        if (mixpanelPeopleGeneratedID <= mixpanelSamplerPeopleRange)
        {
            shouldDestroy = true;
        }

        Debug.Log("CFC SHOULD DESTROY MP ?");
        if (!shouldDestroy)
        {
            Debug.Log("CFC DESTROY MIXPANEL");
            Destroy(mixPanelGO);
        }
    }
}
