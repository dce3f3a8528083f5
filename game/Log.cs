/*
 * Samples every player's score once per second and prints the history as a semicolon-separated
 * table. datas maps each player ID to a Hashtable of whole seconds since level load to score.
 * LogScore fills it from GameManager's player list, and export only reads it, so export shows
 * whatever has been gathered so far.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Log : MonoBehaviour
{
    public static Log instance;

    public System.Collections.Hashtable datas = new System.Collections.Hashtable();


    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Start it with StartCoroutine. Each run logs one sample, waits a second, then starts a new
    /// copy of itself, so sampling repeats until the coroutines stop.
    /// </summary>
    public IEnumerator LogScore()
    {
        List<Player> players = GameManager.instance.GetPlayers();
        foreach(Player p in players)
        {
            if(!datas.ContainsKey(p.playerId))
            {
                datas.Add(p.playerId, new System.Collections.Hashtable());
            }

            Hashtable playerScore = (Hashtable)datas[p.playerId];

            // The key is the floored second, so 12.7 s becomes 12. Hashtable.Add throws if that
            // key already exists.
            playerScore.Add(Mathf.FloorToInt(Time.timeSinceLevelLoad), p.score);
        }

        yield return new WaitForSeconds(1);

        StartCoroutine(LogScore());
    }

    public void export()
    {
        List<List<string>> headers = new List<List<string>>();

        int nbPlayer = datas.Count;
        int latestP = 0;
        foreach (System.Collections.DictionaryEntry p in datas)
        {
            List<string> header = new List<string>();
            header.Add(p.Key.ToString());
            int latestTime = 0;
            Hashtable records = (Hashtable)p.Value;
            foreach (System.Collections.DictionaryEntry t in records)
            {
                if ((int)t.Key > latestTime)
                {
                    latestTime = (int) t.Key;
                }
            }

            for (int i = 0; i <= latestTime; ++i)
            {
                // A second with no sample reads as null, and the concatenation turns that into an
                // empty cell.
                header.Add(records[i] + "");
            }
            headers.Add(header);

            if (latestTime > latestP) latestP = latestTime;
        }

        System.Text.StringBuilder sbHeader = new System.Text.StringBuilder();

        // Row 0 holds the player IDs and row y holds second y-1, so latestP 3 prints rows 0 to 4.
        for(int y = 0; y <= latestP + 1; ++y)
        {
            for (int x = 0; x < nbPlayer; ++x)
            {
                // A player who left gets empty cells for the seconds after it.
                if(x == nbPlayer - 1)
                    sbHeader.Append(headers[x].ElementAtOrDefault(y));
                else
                    sbHeader.Append(headers[x].ElementAtOrDefault(y) + ";");
            }
            sbHeader.AppendLine();
        }
        Debug.Log(sbHeader.ToString());
    }
}
