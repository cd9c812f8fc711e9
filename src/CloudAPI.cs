/*
 * Keeps game progress consistent between the device database and a cloud key-value store. SyncData
 * is the single entry point: it stamps the sync date, then reconciles coins, the highest level,
 * owned cars, paid scenes and the no-ads flag in that order. It then notifies subscribers and
 * finally asks the store to synchronise. Numbers resolve by taking the larger side or the newer
 * version counter. Cars and scenes are stored as colon-terminated lists that are merged as a union
 * and written to both sides. The key strings below are store keys, so changing one reads a
 * different slot than data already saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

public static class CloudAPI
{
    public delegate void OnRefreshCloud();
    /// <summary>
    /// Raised inside SyncData after every section has written its values but before Synchronise, so
    /// handlers can refresh from the device database; it is null when nobody has subscribed.
    /// </summary>
    public static event OnRefreshCloud _OnRefreshCloud;

    static string VERSION = "VERSION";
    static string COIN = "COIN";
    static string CHALLANGE_LEVEL = "CHALLENGE_LEVEL";
    static string CAR_LIST = "CAR_DEPOV2";
    static string PAID_SCENE_LIST = "PAID_SCENE_DEPO";
    static string LAST_UPDATE = "LAST_UPDATE";
    static string MYDEVICES = "MYDEVICES";
    static string NOADS = "NOADS";

    // Get Server Version
    public static int ServerVersiyon()
    {
        // The store returns a long, and Convert.ToInt32 throws OverflowException if the value
        // exceeds int range; the first-install branch in Sync_CloudCoin relies on both counters
        // reading 0.
        return Convert.ToInt32(NPBinding.CloudServices.GetLong(VERSION));
    }

    // Update Server Version
    public static void SetServerVersiyon(int ver)
    {
        NPBinding.CloudServices.SetLong(VERSION, ver);
    }

    // Is Authenticated
    static bool isOk()
    {
        return (NPBinding.GameServices.LocalUser.IsAuthenticated);
    }

    public static string GetLastUpdate()
    {
        return NPBinding.CloudServices.GetString(LAST_UPDATE);
    }

    // Io Sync Procedures
    public static void SyncData()
    {
        // Stored as the local short date string, whose format follows the current culture;
        // CloudPopup shows this text as it is.
        NPBinding.CloudServices.SetString(LAST_UPDATE, System.DateTime.Now.ToShortDateString());

        Debug.Log("############### Enter Sync_CloudCoin");
        Sync_CloudCoin();
        Debug.Log("############### Exit Sync_CloudCoin");

        Debug.Log("############### Enter Sync_Levels");
        Sync_Levels();
        Debug.Log("############### Exit Sync_Levels");


        Debug.Log("############### Enter Sync_Cars");
        Sync_Cars();
        Debug.Log("############### Exit Sync_Cars");


        Debug.Log("############### Enter Sync_PaidScenes");
        Sync_PaidScenes();
        Debug.Log("############### Exit Sync_PaidScenes");


        Sync_NoAds(); 

        if (_OnRefreshCloud != null)
            _OnRefreshCloud();
       
        // Called last, after every value in the sections above has been set.
        NPBinding.CloudServices.Synchronise(); // payload device ect.                     
    }

    static void Sync_NoAds()
    {
        
        // The device side is the integer under this PlayerPrefs key, 0 when absent; the cloud side
        // is the NOADS long.
        int devicedata = PlayerPrefs.GetInt("CHX89-69", 0);
        int cloudata = Convert.ToInt32(NPBinding.CloudServices.GetLong(NOADS));

        // Device higher than cloud pushes the device value up, e.g. device 1 and cloud 0 writes 1
        // to NOADS.
        if (devicedata > cloudata) {         
            NPBinding.CloudServices.SetLong(NOADS, devicedata);
        }

        // Cloud higher than device stores 1 on the device rather than copying the cloud number,
        // e.g. cloud 1 and device 0 stores 1; equal values leave both sides untouched.
        if (cloudata > devicedata) {
            PlayerPrefs.SetInt("CHX89-69", 1);


        }
        
    }

    static void Sync_Levels()
    {

        // The higher level number wins: device 12 and cloud 9 writes 12 to the cloud, while device
        // 9 and cloud 12 opens levels up to 12 on the device; equal values change nothing.
        long lCHALLANGE_LEVEL_MAX = GameDB.instance._GetMaxLevel_V2();
        Debug.Log("---> Cihaz level :" + lCHALLANGE_LEVEL_MAX.ToString());

        long lCHALLANGE_LEVEL = NPBinding.CloudServices.GetLong(CHALLANGE_LEVEL);
        Debug.Log("---> Cloud level data :" + lCHALLANGE_LEVEL.ToString());

        // 1 ile 1 arasında fark varsa
        if (lCHALLANGE_LEVEL_MAX > lCHALLANGE_LEVEL)
        {
            // Cihaz bilgisi ile Cloud
            Debug.Log("---> Cihaz level no -> Cloud guncelle");
            NPBinding.CloudServices.SetLong(CHALLANGE_LEVEL,lCHALLANGE_LEVEL_MAX);
                       
        }
        else if (lCHALLANGE_LEVEL > lCHALLANGE_LEVEL_MAX)
        {
            // Cloud level data bilgisi daha yüksek ise 
            // cihaz bilgisini CLOUD'dan yaz
            Debug.Log("---> Cloud level no -> Cihaz guncelle");
            GameDB.instance._OpenLevelCount_V2(Convert.ToInt32(lCHALLANGE_LEVEL));
        }

    }

    // Coin-Depo Sync olan Procedure'dur
    static void Sync_CloudCoin()
    {
        // Cloud Data
        long lCOIN_CLOUD = NPBinding.CloudServices.GetLong(COIN);
        int iCOIN_DEVICE = GameDB.instance._GetCoin();

        // Cloud Version
        int iCloudVersionInDevice = GameDB.instance._GetDeviceCloudVersion();
        int iCloudVersionInWWW = CloudAPI.ServerVersiyon();


        // Coins follow a version counter rather than the coin amount. Both counters 0 pushes
        // device coins up; a higher device counter pushes counter and coins up; a higher cloud
        // counter replaces the device counter and coins. Example: device 3 and cloud 2 sets cloud
        // version 3 and the device coin count; equal non-zero counters leave both coin values
        // alone.
        if (iCloudVersionInDevice == 0 & iCloudVersionInWWW == 0) // Ilk kurulum suzer Cloud bilgileri sıfır
        {
            NPBinding.CloudServices.SetLong(COIN, iCOIN_DEVICE);
        }
        else if (iCloudVersionInDevice > iCloudVersionInWWW)
        {
            // Cihaz server versiyonu guncel tarihte
            CloudAPI.SetServerVersiyon(iCloudVersionInDevice);
            NPBinding.CloudServices.SetLong(COIN, iCOIN_DEVICE);

        }
        else if (iCloudVersionInWWW > iCloudVersionInDevice)
        {
            // Cloud server versiyonu guncel tarihte
            GameDB.instance._SetCloudVersion(iCloudVersionInWWW);
            // Device coins are overwritten, not added to, so the device total becomes exactly the
            // cloud amount.
            GameDB.instance._SetCloud2Coin(Convert.ToInt32(lCOIN_CLOUD));

        }

         

        
    }

    static void Sync_Cars()    
    {
        
        // Device Data , Bu datayazılabilir + güncelleyebilir durumdadır.
        List<string> CarList = GameDB.instance._GetCarList();

        // Cloud Data
        string stringCloudData = NPBinding.CloudServices.GetString(CAR_LIST);
        Debug.Log("----------------> CLOUD CAR DATA : " + stringCloudData);
        Debug.Log("----------------> MY CAR LIST " + CarList.Count.ToString());


        // Empty cloud uploads the device cars if there are any; otherwise nothing is written, and
        // the device list is not cleared.
        if (string.IsNullOrEmpty(stringCloudData))
        {
            Debug.Log("---> Cloud Bos");

            // Set cloud data...
            if (CarList.Count > 0)
            {
                Debug.Log("---> Veri yazmak icin uygun ");

                // iCloud Stand verisi oluştur..
                // e51:e52:e53:e54:
                string data_convert = _ConvertSplitString(CarList);
                Debug.Log("---> Yazma verisi hazir :" + data_convert);
                NPBinding.CloudServices.SetString(CAR_LIST, data_convert);

                Debug.Log("---> (OK) Veri Yazildi");

            }
            else
            {
                Debug.Log("---> Cihazda Arac verisi yok");
            }

        }
        else
        {
            // Cloud Veri var ise...
            List<string> CloudCarsList = _ConvertList(stringCloudData);
            Debug.Log(" Cloud To List :" + CloudCarsList.Count);

            // Device data olan cars ==> cloud'a yaz
            if (CarList.Count > 0)
            {
                // Merged as an ordered union: device entries first, then cloud entries not already
                // present. Example: device [a, b] and cloud "b:c:" gives [a, b, c], stored on the
                // device and uploaded as "a:b:c:".
                Debug.Log("--->(Device+Cloud) Cloud Dolu : " + stringCloudData);

                // Cloud-only entries are appended to the device list itself, and a name repeated
                // in the cloud string is added only once because IndexOf sees the earlier append.
                for (int i = 0; i != CloudCarsList.Count; i++)
                {
                    string o_car = CloudCarsList[i];
                    if (CarList.IndexOf(o_car) == -1)
                    {
                        CarList.Add(o_car);

                    }
                }

                Debug.Log(" Arac listesi birlestirildi - Cihaza Ekleniyor...");
                // Cihaza aktar...
                GameDB.instance._UpdateCloudCars(CarList);
                Debug.Log(" (OK) Eklendi");

                // cloud'a yaz
                Debug.Log(" Cloud Guncelleniyor");
                stringCloudData = _ConvertSplitString(CarList);
                NPBinding.CloudServices.SetString(CAR_LIST, stringCloudData);
                Debug.Log(" (OK) Cloud Guncellendi");

            }
            else
            {
                // Cloud DOLU, Cihaz BOS => cloud datasini device
                Debug.Log(" Cloud Dolu Cihaz Bos / Cloud datasini cihaza yaz");
                Debug.Log(" Cihaz datasi guncelleniyor");
                // With no device cars, the cloud list is copied down and the cloud string is left
                // unchanged.
                GameDB.instance._UpdateCloudCars(CloudCarsList);
                Debug.Log(" DB Guncellendi");

            }



        }
    }

    /// <summary>
    /// Same rules as Sync_Cars, applied to paid scene names under PAID_SCENE_LIST: upload when the
    /// cloud is empty, union when both sides have data, download when only the cloud has data.
    /// </summary>
    static void Sync_PaidScenes()
    {

        // Device Data , Bu datayazılabilir + güncelleyebilir durumdadır.
        List<string> PaidSceneList = GameDB.instance._GetPaidList();

        // Cloud Data
        string stringCloudData = NPBinding.CloudServices.GetString(PAID_SCENE_LIST);


        if (string.IsNullOrEmpty(stringCloudData))
        {
            Debug.Log("---> Cloud boS ");

            // Set cloud data...
            if (PaidSceneList.Count > 0)
            {
                Debug.Log("---> Cihazda Sahne Verisi Mevcut :" + PaidSceneList.Count);

                // iCloud Stand verisi oluştur..
                // e51:e52:e53:e54:
                string data_convert = _ConvertSplitString(PaidSceneList);
                Debug.Log("---> Yazma verisi hazir :" + data_convert);
                NPBinding.CloudServices.SetString(PAID_SCENE_LIST, data_convert);

                Debug.Log("---> (OK) Veri Yazildi");

            }
            else
            {
                Debug.Log("---> Cihazda Sahne verisi yok");
            }

        }
        else
        {
            // Cloud Veri var ise...
            List<string> CloudSceneList = _ConvertList(stringCloudData);
            Debug.Log(" Cloud Scene List :" + CloudSceneList.Count);

            // Device data olan SCENE ==> cloud'a yaz
            if (PaidSceneList.Count > 0)
            {
                Debug.Log("--->(Device+Cloud) Cloud Dolu : " + stringCloudData);

                for (int i = 0; i != CloudSceneList.Count; i++)
                {

                    if (PaidSceneList.IndexOf(CloudSceneList[i]) == -1)
                    {
                        PaidSceneList.Add(CloudSceneList[i]);
                    }
                }

                Debug.Log(" Scene listesi birlestirildi - Cihaza Ekleniyor...");
                // Cihaza aktar...
                GameDB.instance._UpdateCloudPurchaseScene(PaidSceneList);
                Debug.Log(" (OK) Eklendi");

                // cloud'a yaz
                Debug.Log(" Cloud Guncelleniyor");
                stringCloudData = _ConvertSplitString(PaidSceneList);
                NPBinding.CloudServices.SetString(PAID_SCENE_LIST, stringCloudData);
                Debug.Log(" Cloud Guncellendi");

            }
            else
            {
                // Cloud DOLU, Cihaz BOS => cloud datasini device
                Debug.Log(" Cloud Dolu Cihaz Bos / Cloud datasini cihaza yaz");
                Debug.Log(" Cihaz datasi guncelleniyor");
                GameDB.instance._UpdateCloudPurchaseScene(CloudSceneList);
                Debug.Log(" DB Guncellendi");

            }



        }
    }

    /// <summary>
    /// True once CL_OK holds a non-zero value; PlayerPrefs.GetInt returns 0 for a missing key, so a
    /// fresh install reads false.
    /// </summary>
    public static bool CloudValid()
    {
        if (PlayerPrefs.GetInt("CL_OK") == 0)
        {
            return false;
        }
        else
        {
            return true;
        }


    }

    public static void SetCloudValid()
    {
        // Called by CloudGUI after the key-value store initialises successfully.
        PlayerPrefs.SetInt("CL_OK", 1);

    }


    // e51:e52:e53:e:
    static string _ConvertSplitString(List<string> list)
    {
        // Each item is followed by a colon, so ["e51", "e52"] becomes "e51:e52:"; null or empty
        // lists give an empty string.
        if (list == null) return string.Empty;
        if (list.Count == 0) return string.Empty;

        string str = string.Empty;
        for (int i = 0; i != list.Count; i++)
        {
            str += list[i] + ":";
        }

        return str;
    }

    // (100) . (100:101) (100:101:102)   
    // :100:101:102:
    static List<string> _ConvertList(string str_data)
    {
        List<string> local = new List<string>();

        // Empty input and input shorter than 4 characters return an empty list, so a lone short
        // entry such as "100" is ignored while "100:" yields ["100"].
        if (str_data == string.Empty)
            return local;

        //  String ile istenen minumum marka uzunluğu
        if (str_data.Length < 4)
            return local;

        // Splits on colons and drops empty segments, so ":100:101:" yields ["100", "101"].
        string[] parsedParams = str_data.Split(new char[] { ':' });

        if (parsedParams == null)
            return local;

        for (int i = 0; i != parsedParams.Length; i++)
        {
            if (parsedParams[i] !=string.Empty)
            {
                local.Add(parsedParams[i]);
            }
        }

        return local;
    }


}
