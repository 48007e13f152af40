// Stand-in for the Standard Assets Blur image effect: a renderer effect that only keeps whether it is enabled.
using UnityEngine;

public class Blur : MonoBehaviour { }
