/*
 * Scene-wide singleton that shows the client count as a plain number in a TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class ClocksController : LocalSingletonBehaviour<ClocksController>
{
    [SerializeField]
    private TextMeshProUGUI countClientsText;

    public void UpdateClients(int count)
    {
        countClientsText.text = count.ToString();
    }
}
