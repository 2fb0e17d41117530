/*
 * Close handler for a gacha result canvas. On start it finds the scene's GachaCtrl and the object
 * named SE; CloseSystem clears the shown parts and plays the close sound.
 */
using UnityEngine;

public class GachaResultCtrl : MonoBehaviour
{
    private GachaCtrl _myGachaCtrl;
    private AudioSource _mySE;
    public AudioClip _closeSE;

    void Start()
    {
        _myGachaCtrl = FindObjectOfType<GachaCtrl>();
        _mySE = GameObject.Find("SE").GetComponent<AudioSource>();
    }

    //表示したパーツを消す
    public void CloseSystem()
    {
        _myGachaCtrl.DestroyAllGachaParts();
        _mySE.PlayOneShot(_closeSE);
    }
}
