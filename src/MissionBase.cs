/*
 * A mission component whose _missionUseFuel flag defaults to true.
 */
using UnityEngine;

public class MissionBase : MonoBehaviour
{
    public bool _missionUseFuel = true;
}
