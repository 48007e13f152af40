using UnityEngine;

[System.Serializable]
public class ObjectsRotatorElements
{
    [SerializeField]
    public GameObject _target;

    [SerializeField]
    public Vector3 _rotation;

    [SerializeField]
    public bool _wiggle;
}

/// <summary>
/// Rotates each listed target every frame: wiggle swings by cos(Time.time), otherwise it turns
/// steadily by _rotation.
/// </summary>
public class ObjectsRotator : MonoBehaviour
{
    public ObjectsRotatorElements[] Objects;

    private GameObject[] target;

	// Use this for initialization
	void Start ()
    {
        // Sized from Objects once; Update indexes it in step with Objects.
        target = new GameObject[Objects.Length];

    }
	
	// Update is called once per frame
	void Update ()
    {
        for (int i = 0; i < Objects.Length; i ++)
        {
            target[i] = Objects[i]._target;
            // Wiggle reverses direction every π seconds; the steady branch turns by _rotation
            // degrees a second, scaled by the frame's time.
            if (Objects[i]._wiggle)
                target[i].transform.Rotate(Objects[i]._rotation * Mathf.Cos(Time.time));
            else
                target[i].transform.Rotate(Objects[i]._rotation * Time.deltaTime);
        }
    }
}
