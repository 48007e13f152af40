/*
 * Looks up inspector-configured Nation entries, each pairing a NationType with an icon sprite;
 * Awake fills the lookup from NationList, so GetNation finds entries only after Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



[Serializable]
public class Nation
{
	public NationType NationType;

	public Sprite NationIco;
}



public class BB_NationBehaviour : MonoBehaviour
{
	public List<Nation> NationList;

	private Dictionary<NationType, Nation> _nationDictionary = new Dictionary<NationType, Nation>();



	private void Awake()
	{
		if (_nationDictionary == null) {
			_nationDictionary = new Dictionary<NationType, Nation>();
		}

		_nationDictionary.Clear();

		foreach (var nation in NationList) {
			// Add throws on a duplicate NationType, which stops the rest of the list from loading.
			_nationDictionary.Add(nation.NationType, nation);
		}
	}

	public Nation GetNation(NationType nationType)
	{
		Nation returnType;

		// An unknown type leaves returnType null, so callers get null instead of an exception.
		_nationDictionary.TryGetValue(nationType, out returnType);

		return returnType;
	}
}
