using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WbReport  : MonoBehaviour
{
    void Start()
    {
        if (PlayerPrefs.GetString("INSTALLx1", string.Empty) == string.Empty)
        {
            StartCoroutine(InstallReport());
            PlayerPrefs.SetString("INSTALLx1", "true");
        }
    }

    public void SendReport(string PRICE,string PRODUCT_CODE)
    {
        StartCoroutine(SendReportPRC(PRICE,PRODUCT_CODE));
    }

	IEnumerator InstallReport () 
    {
        string platform = "ANDROID";
#if UNITY_IOS
        platform = "IOS";
#endif
        string repUrl = "http://www.reports.example/insert_count.aspx";
        WWWForm data = new WWWForm();
        data.AddField("COUNTRY", PlayerPrefs.GetString("LCT", "NOLOC"));
        data.AddField("C_CODE", PlayerPrefs.GetString("CCODE", "NOLOC"));
        data.AddField("MPLATFORM",platform);
        UnityWebRequest www = UnityWebRequest.Post(repUrl, data);
        yield return www.SendWebRequest();
    }

     IEnumerator SendReportPRC(string PRICE, string PRODUCT_CODE) 
    {
        string platform = "ANDROID";
#if UNITY_IOS
        platform = "IOS";
#endif
        string repUrl = "http://www.reports.example/insert_sales.aspx";
        WWWForm data = new WWWForm();
        data.AddField("COUNTRY", PlayerPrefs.GetString("LCT", "NOLOC"));
        data.AddField("MPLATFORM",platform);
        data.AddField("PRICE", PRICE);
        data.AddField("PRODUCT_CODE", PRODUCT_CODE);
        UnityWebRequest www = UnityWebRequest.Post(repUrl, data);
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("ReportError : " + www.error);
        }
    }
}
