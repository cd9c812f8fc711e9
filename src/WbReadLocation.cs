/*
 * Only while LCT is unset, queries an IP lookup service once and stores the second and third
 * non-empty lines of its reply under LCT and CCODE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WbReadLocation : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetString("LCT","NOLOC") == "NOLOC")
            StartCoroutine(GetLOC());
    }

    IEnumerator GetLOC() 
    {
        WWW reader = new WWW("http://ip-api.com/line");
       yield return reader;
       if (string.IsNullOrEmpty(reader.error)) 
       {
           // Splitting on both CR and LF and dropping empty entries makes the indices count only
           // non-empty lines.
           string[] words = reader.text.Split("\r\n".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
           PlayerPrefs.SetString("LCT", words[1]);
           PlayerPrefs.SetString("CCODE", words[2]);
       }
    }
}
