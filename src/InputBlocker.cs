/*
 * Until the game has started, each right mouse press clears the input axes with
 * Input.ResetInputAxes.
 */
using UnityEngine;

public class InputBlocker : MonoBehaviour
{
    private bool isGameStarted;
    public GameSceneManager gameManager;
    private Vector2 previousMousePosition;
    private void Update()
    {
        isGameStarted = gameManager.GetIsStart();
        if (!isGameStarted)
        {
            if (Input.GetMouseButtonDown(1))
            {
                Input.ResetInputAxes();
            }
        }
    }

}
