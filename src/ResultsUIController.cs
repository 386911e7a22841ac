/*
 * Writes the winning number and the session earnings into two text labels with fixed prefixes.
 */
using UnityEngine;
using TMPro;

public class ResultsUIController : MonoBehaviour
{
    [SerializeField]
    private TMP_Text winningText;
    
    [SerializeField]
    private TMP_Text earningText;

    public void UpdateWinningNumber(int winningNumber)
    {
        winningText.text = $"Winning Number: {winningNumber}";
    }
    
    public void UpdateTotalWinnings(int totalWinnings)
    {
        earningText.text = $"Earnings this session: {totalWinnings}";
    }
}
