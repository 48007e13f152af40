/*
 * Shows a stat name and writes float values into an array of labels, one label per parameter
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatParametrs : MonoBehaviour
{
	public Text StatName;

	public Text[] StatParametsLabel;

	public int CurParametr;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetStatName(string name)
	{
		StatName.text = name;
	}

	public void SetStatParamets(int i, float value)
	{
		StatParametsLabel[i].text = value.ToString();
	}
}
