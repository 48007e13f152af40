/*
 * Two triggers for saving a fuel value: on change or on destroy.
 */
using UnityEngine;

public enum FuelSaveType{ONCHANGE, ONDESTROY}
