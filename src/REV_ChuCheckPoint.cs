/*
 * A named checkpoint whose isReached flag is set when a hunter first touches it.
 */
using UnityEngine;

[System.Serializable]
public class REV_ChuCheckPoint : MonoBehaviour {
  
    [SerializeField] REV_ChuCheckPointName _name;


    public REV_ChuCheckPointName name { get { return _name; } }
    public bool isReached { get; set; }
}
