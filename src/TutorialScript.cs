using UnityEngine;

/// <summary>
/// Police level 1: shows the tutorial's dialogs and places the player's car at the start point.
/// </summary>
public class TutorialScript : MonoBehaviour
{
    public Transform StartPoint;
    public GameObject CatchBulletsDialogBox;
    public GameObject FireBulletsOnCarDialogBox;

    public void InitialObjective()
    {
        FindObjectOfType<GamePlayHud>().TutorialObjectiveDialog.SetActive(true);
    }

    public void SetCarPosition()
    {
        GameObject player = FindObjectOfType<GamePlayHud>().Player;
        player.transform.position = StartPoint.position;
        player.transform.rotation = StartPoint.rotation;
    }

    public void CatchBulletsDialog()
    {
        CatchBulletsDialogBox.SetActive(true);
    }

    public void FireBulletsOnCarDialog()
    {
        FireBulletsOnCarDialogBox.SetActive(true);
    }

    /// <summary>
    /// Called by the dialogs' OK buttons: hides the dialog and releases the car that
    /// LevelBaseTask.RigidBodyBusiness holds.
    /// </summary>
    public void HideObjectiveDialog()
    {
        FindObjectOfType<GamePlayHud>().TutorialObjectiveDialog.SetActive(false);
        CatchBulletsDialogBox.SetActive(false);
        FireBulletsOnCarDialogBox.SetActive(false);
        LevelBaseTask.rollBack = true;
    }
}
