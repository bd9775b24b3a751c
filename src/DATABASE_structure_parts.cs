/*
 * Holds an inspector-assigned array of part prefab GameObjects for other components to read.
 */
using UnityEngine;

public class DATABASE_structure_parts : MonoBehaviour
{
    public GameObject[] PART_prefab;
}
