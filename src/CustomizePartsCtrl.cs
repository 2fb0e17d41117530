/*
 * Drives a parts customization screen by building a static preview spinner from the saved bumper,
 * body and shaft. It shows the preview's five stats as gauges and numbers, and fills a scroll
 * panel with a button for each owned part of one category. A part counts as owned when an ES2 key
 * equal to its parts ID exists, and its upgrade level is stored under that ID plus "_Plus".
 * Changing a part goes through SetParts, which saves the new equip key and rebuilds the preview
 * through SetSpinner.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizePartsCtrl : MonoBehaviour {

    public PartsList _partsList;
    public Transform _spinnerPosition;
    public Image[] _statsGauges;
    public Text[] _statsNums;
    public ScrollRect _partListPanel;
    public InputField _myInputField;
    GameObject _spinner;


    private void Awake()
    {
        // The asset loaded from Resources replaces any PartsList set in the Inspector. If the load
        // yields no PartsList, the field is null and SetSpinner and the list methods return early.
        _partsList = Resources.Load("PartsList") as PartsList;
        Debug.Log("カスタマイズコントロールStart");
        // Saving these three IDs marks the default parts as owned, because the list methods show a
        // part only when a key equal to its ID exists. They are also the fallback equip keys in
        // SetSpinner.
        ES2.Save<bool>(true, "testbumper");
        ES2.Save<bool>(true, "testbody");
        ES2.Save<bool>(true, "testshaft");

        Debug.Log("セットスピナー");
        // SetSpinner runs first so the preview exists, then the bumper category is shown as the
        // initial list.
        SetSpinner();
        Debug.Log("オープンバンパーリスト");
        OpenPartsList_Bumper();
        Debug.Log("名前ロード");
        // Once this key exists, even with an empty value, UnitGaugeCtrl shows the saved text in
        // battle instead of "YOU".
        if (!ES2.Exists(DataKey.STRING_PLAYER_SPINNER_NAME))
        {
            ES2.Save<string>(string.Empty, DataKey.STRING_PLAYER_SPINNER_NAME);
            _myInputField.text = string.Empty;
        }
        else
        {
            _myInputField.text = ES2.Load<string>(DataKey.STRING_PLAYER_SPINNER_NAME);
        }
    }

    private void SetSpinner()
    {
        if(_partsList == null) { return; }
        // The unit is only a display copy. Its gauge and action components are disabled and its
        // Rigidbody made kinematic, so it neither moves nor reacts to physics.
        _spinner = Instantiate(Resources.Load("SpinnerUnit"), _spinnerPosition.transform.position, Quaternion.identity) as GameObject;
        _spinner.GetComponent<UnitGaugeCtrl>().enabled = false;
        _spinner.GetComponent<SpinnerAction>().enabled = false;
        _spinner.GetComponent<Rigidbody>().isKinematic = true;

        // Each slot falls back to its default test part when no equip key was saved, so a fresh
        // save shows "testbumper", "testbody" and "testshaft".
        string equipBumperKey = "testbumper";
        if (ES2.Exists(DataKey.EQUIP_PARTS_NAME_BUMPER))
        {
            equipBumperKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BUMPER);
        }
        string equipBodyKey = "testbody";
        if (ES2.Exists(DataKey.EQUIP_PARTS_NAME_BODY))
        {
            equipBodyKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_BODY);
        }
        string equipShaftKey = "testshaft";
        if (ES2.Exists(DataKey.EQUIP_PARTS_NAME_SHAFT))
        {
            equipShaftKey = ES2.Load<string>(DataKey.EQUIP_PARTS_NAME_SHAFT);
        }

        // The upgrade level is read from "<partsID>_Plus" and clamped to 0..99. A stored 120
        // becomes 99, and a missing key leaves 0.
        int bumperPlus = 0;
        if (ES2.Exists(equipBumperKey + "_Plus"))
        {
            bumperPlus = ES2.Load<int>(equipBumperKey + "_Plus");
            bumperPlus = Mathf.Clamp(bumperPlus, 0, 99);
        }

        int bodyPlus = 0;
        if (ES2.Exists(equipBodyKey + "_Plus"))
        {
            bodyPlus = ES2.Load<int>(equipBodyKey + "_Plus");
            bodyPlus = Mathf.Clamp(bodyPlus, 0, 99);
        }

        int shaftPlus = 0;
        if (ES2.Exists(equipShaftKey + "_Plus"))
        {
            shaftPlus = ES2.Load<int>(equipShaftKey + "_Plus");
            shaftPlus = Mathf.Clamp(shaftPlus, 0, 99);
        }


        // The prefab is the list entry whose PartsStats._partsID equals the equip key. It is
        // parented to the unit's _spinAxis at the axis position, and _plus is set before
        // ApplyStats is called on the new instance.
        GameObject bumper = Instantiate(_partsList._bumperList.Find(x => x.GetComponent<PartsStats>()._partsID == equipBumperKey), _spinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, _spinner.GetComponent<SpinnerAction>()._spinAxis);
        bumper.GetComponent<PartsStats>()._plus = bumperPlus;
        bumper.GetComponent<PartsStats>().ApplyStats();

        GameObject body = Instantiate(_partsList._bodyList.Find(x => x.GetComponent<PartsStats>()._partsID == equipBodyKey), _spinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, _spinner.GetComponent<SpinnerAction>()._spinAxis);
        body.GetComponent<PartsStats>()._plus = bodyPlus;
        body.GetComponent<PartsStats>().ApplyStats();

        GameObject shaft = Instantiate(_partsList._shaftList.Find(x => x.GetComponent<PartsStats>()._partsID == equipShaftKey), _spinner.GetComponent<SpinnerAction>()._spinAxis.position, Quaternion.identity, _spinner.GetComponent<SpinnerAction>()._spinAxis);
        shaft.GetComponent<PartsStats>()._plus = shaftPlus;
        shaft.GetComponent<PartsStats>().ApplyStats();
        // Tilts the preview 20 degrees around z before it is parented under _spinnerPosition.
        _spinner.transform.localEulerAngles = new Vector3(0, 0, 20);

        _spinner.transform.SetParent(_spinnerPosition);
        // Stats are read from the unit's root SpinnerStats after all three parts have had
        // ApplyStats called.
        SetStats(_spinner);
    }

    private void SetStats(GameObject spinner)
    {
        // Power, defence, stamina and attack capacity fill their gauge at 300, and critical fills
        // its gauge at 50. For example, power 150 gives 0.5 and critical 25 gives 0.5. Both arrays
        // are indexed 0..4 in this order.
        SpinnerStats spinnerStats = spinner.GetComponent<SpinnerStats>();
        _statsGauges[0].fillAmount = spinnerStats._power / 300f;
        _statsGauges[1].fillAmount = spinnerStats._defence / 300f;
        _statsGauges[2].fillAmount = spinnerStats._stamina / 300f;
        _statsGauges[3].fillAmount = spinnerStats._critical / 50f;
        _statsGauges[4].fillAmount = spinnerStats._attackCapacity / 300f;

        _statsNums[0].text = spinnerStats._power.ToString();
        _statsNums[1].text = spinnerStats._defence.ToString();
        _statsNums[2].text = spinnerStats._stamina.ToString();
        _statsNums[3].text = spinnerStats._critical.ToString();
        _statsNums[4].text = spinnerStats._attackCapacity.ToString();
    }

    /// <summary>
    /// Rebuilds the panel with one button per owned bumper. Each button's PartsButton receives the
    /// part's ID, thumbnail, category and clamped upgrade level, and parts without an ownership key
    /// are left out.
    /// </summary>
    public void OpenPartsList_Bumper()
    {
        if(_partsList == null) { return; }
        ResetPartsList();
        for (int i = 0; i < _partsList._bumperList.Count; i++)
        {
            bool isExistParts = false;
            if (ES2.Exists(_partsList._bumperList[i].GetComponent<PartsStats>()._partsID))
            {
                isExistParts = true;
            }
            if (isExistParts)
            {
                GameObject partsButton = Instantiate(Resources.Load("Button_PartsContent"), _partListPanel.content) as GameObject;
                int savedPlus = 0;
                if(ES2.Exists(_partsList._bumperList[i].GetComponent<PartsStats>()._partsID + "_Plus"))
                {
                    savedPlus = ES2.Load<int>(_partsList._bumperList[i].GetComponent<PartsStats>()._partsID + "_Plus");
                    savedPlus = Mathf.Clamp(savedPlus, 0, 99);
                }
                partsButton.GetComponent<PartsButton>()._partsName = _partsList._bumperList[i].GetComponent<PartsStats>()._partsID;
                partsButton.GetComponent<PartsButton>()._partsThumbnail = _partsList._bumperList[i].GetComponent<PartsStats>()._thumbnail;
                partsButton.GetComponent<PartsButton>()._partsCategory = (int)partsCategory.bumper;
                partsButton.GetComponent<PartsButton>()._plus = savedPlus;
            }
        }
    }

    /// <summary>
    /// Same steps as OpenPartsList_Bumper, over _bodyList with the body category.
    /// </summary>
    public void OpenPartsList_Body()
    {
        if(_partsList == null) { return; }
        ResetPartsList();
        for (int i = 0; i < _partsList._bodyList.Count; i++)
        {
            bool isExistParts = false;
            if (ES2.Exists(_partsList._bodyList[i].GetComponent<PartsStats>()._partsID))
            {
                isExistParts = true;
            }
            if (isExistParts)
            {
                GameObject partsButton = Instantiate(Resources.Load("Button_PartsContent"), _partListPanel.content) as GameObject;
                int savedPlus = 0;
                if (ES2.Exists(_partsList._bodyList[i].GetComponent<PartsStats>()._partsID + "_Plus"))
                {
                    savedPlus = ES2.Load<int>(_partsList._bodyList[i].GetComponent<PartsStats>()._partsID + "_Plus");
                    savedPlus = Mathf.Clamp(savedPlus, 0, 99);
                }
                partsButton.GetComponent<PartsButton>()._partsName = _partsList._bodyList[i].GetComponent<PartsStats>()._partsID;
                partsButton.GetComponent<PartsButton>()._partsThumbnail = _partsList._bodyList[i].GetComponent<PartsStats>()._thumbnail;
                partsButton.GetComponent<PartsButton>()._partsCategory = (int)partsCategory.body;
                partsButton.GetComponent<PartsButton>()._plus = savedPlus;
            }
        }
    }
    /// <summary>
    /// Same steps as OpenPartsList_Bumper, over _shaftList with the shaft category.
    /// </summary>
    public void OpenPartsList_Shaft()
    {
        if(_partsList == null) { return; }
        ResetPartsList();
        for (int i = 0; i < _partsList._shaftList.Count; i++)
        {
            bool isExistParts = false;
            if (ES2.Exists(_partsList._shaftList[i].GetComponent<PartsStats>()._partsID))
            {
                isExistParts = true;
            }
            if (isExistParts)
            {
                GameObject partsButton = Instantiate(Resources.Load("Button_PartsContent"), _partListPanel.content) as GameObject;
                int savedPlus = 0;
                if (ES2.Exists(_partsList._shaftList[i].GetComponent<PartsStats>()._partsID + "_Plus"))
                {
                    savedPlus = ES2.Load<int>(_partsList._shaftList[i].GetComponent<PartsStats>()._partsID + "_Plus");
                    savedPlus = Mathf.Clamp(savedPlus, 0, 99);
                }
                partsButton.GetComponent<PartsButton>()._partsName = _partsList._shaftList[i].GetComponent<PartsStats>()._partsID;
                partsButton.GetComponent<PartsButton>()._partsThumbnail = _partsList._shaftList[i].GetComponent<PartsStats>()._thumbnail;
                partsButton.GetComponent<PartsButton>()._partsCategory = (int)partsCategory.shaft;
                partsButton.GetComponent<PartsButton>()._plus = savedPlus;
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so removing children does not disturb the loop
    /// over them.
    /// </summary>
    private void ResetPartsList()
    {
        foreach (Transform child in _partListPanel.content.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Writes the name under the same key UnitGaugeCtrl reads for the player's label in battle.
    /// </summary>
    public void SetPlayerSpinnerName()
    {
        ES2.Save<string>(_myInputField.text, DataKey.STRING_PLAYER_SPINNER_NAME);
    }

    /// <summary>
    /// DestroyImmediate removes the current preview at once, so SetSpinner can build its
    /// replacement within this call.
    /// </summary>
    public void SetParts(string partsName,int category)
    {
        DestroyImmediate(_spinner);
        // A category other than bumper, body or shaft saves nothing, but the preview is still
        // rebuilt from the existing keys.
        switch (category)
        {
            case (int)partsCategory.bumper:
                ES2.Save<string>(partsName, DataKey.EQUIP_PARTS_NAME_BUMPER);
                break;
            case (int)partsCategory.body:
                ES2.Save<string>(partsName, DataKey.EQUIP_PARTS_NAME_BODY);
                break;
            case (int)partsCategory.shaft:
                ES2.Save<string>(partsName, DataKey.EQUIP_PARTS_NAME_SHAFT);
                break;
        }
        SetSpinner();
    }
}
