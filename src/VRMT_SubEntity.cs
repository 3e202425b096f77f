using UnityEngine;

//Used to add IDs to pieces of an entity
//For example: satisfying bend pieces from a riser entity
public class VRMT_SubEntity : MonoBehaviour {
    public string id;
}
