/*
 * Keeps the sound on/off choice in ES2 save data and applies it as the master volume through
 * BGMManager. On first run Start creates the key as true, then loads it, applies it and sets the
 * attached Toggle to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSetting : MonoBehaviour
{
    void Start()
    {
        if (!ES2.Exists(DataKey.BOOL_IS_SOUND_ON))
        {
            ES2.Save(true, DataKey.BOOL_IS_SOUND_ON);
            SetAudioOption(true);
        }
        // On first run this reads back the true just written above.
        bool isSoundOn = ES2.Load<bool>(DataKey.BOOL_IS_SOUND_ON);
        SetAudioOption(isSoundOn);
        GetComponent<Toggle>().isOn = isSoundOn;
    }

    //SE・BGMのオンオフを設定する
    public void SetAudioOption(bool isSoundOn)
    {
        //初回起動処理でセーブデータ作成
        if (!ES2.Exists(DataKey.BOOL_IS_SOUND_ON))
        {
            ES2.Save(isSoundOn, DataKey.BOOL_IS_SOUND_ON);
        }
        //値がオンならマスターボリューム＝0、オフならー８０にする
        if (isSoundOn)
        {
            BGMManager.InstanceBGMManager.SetMasterVolume(0);
        }
        else
        {
            BGMManager.InstanceBGMManager.SetMasterVolume(-80);
        }
        //セーブデータに音の値を保存
        ES2.Save(isSoundOn, DataKey.BOOL_IS_SOUND_ON);
    }
}
