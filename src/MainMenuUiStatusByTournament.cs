/*
 * Hides this game object on start unless the build type is tournament.
 */
using UnityEngine;

public class MainMenuUiStatusByTournament : MonoBehaviour
{
    private void Start () {
        gameObject.SetActive(TournamentBuildType.Type == TournamentBuildTypeEnum.TOURNAMENT);
    }
}
