/*
 * Process-wide static settings; the database mode starts as OFFLINE.
 */
using UnityEngine;

public class GlobalSettings  {

	public static GlobalMode Mode;

	public static DatabaseMode DatabaseMode = DatabaseMode.OFFLINE;

}
