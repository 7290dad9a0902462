/*
 * Raises the good-ending event when the song's hit share reaches decisionPercentage, else the
 * bad-ending one; at the default .7, a share of exactly 0.7 counts as good.
 */
using UnityEngine;

public class EndgameSound : MonoBehaviour
{
    [SerializeField] private Song s;
    [SerializeField] GameEvent goodEnding;
    [SerializeField] GameEvent badEnding;
    public float decisionPercentage = .7f;
    public void DecideEnding()
    {
        if (s.hitPercentage >= decisionPercentage)
        {
            goodEnding.RaiseEvent();
        }
        else
        {
            badEnding.RaiseEvent();
        }
    }
}
