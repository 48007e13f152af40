/*
 * An empty component; attaching it adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class OUW_UIChat : MonoBehaviour {}
