/*
 * A global fuel switch; when it is false, ships refuel on initialize and stop spending fuel.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public static class FuelSettings
{
    public static ObscuredBool _useFuel = false;
}
