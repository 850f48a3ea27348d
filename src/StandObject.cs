/*
 * Shows as many open pipes as an upgrade level allows and passes an extra cost to pipe dispensers.
 * Init closes every pipe, then opens the first ones by level. SetAdditionalCost and GetPipe work
 * on the same pipes array.
 */
using UnityEngine;

// ---------------------------------------------------------------------------------------------------------
//  * Stand сущность, назначение - берет под свое управления список трубок, и устанавливает им начальные  *
//  *                              значения.                                                              *
// ---------------------------------------------------------------------------------------------------------
public class StandObject : RootObject
{
    // Свойста
    [SerializeField]
    private GameObject[] closePipes;

    [SerializeField]
    private GameObject[] pipes;

    public GameObject Stand;

    // Методы
    public void Init(int UpgradeValue)
    {
        TurnOnPipe(UpgradeValue);        
    }
    
    private void TurnOnPipe(int number)
    {
        CloseAllPipes();

        if (number.Equals(0))
        {
            return;
        }

        // Only slots 1 to 3 are opened. Level 2 hides closePipes 0 and 1 and shows pipes 0 and 1,
        // levels above 3 act like 3, and level 0 keeps everything closed.
        for (int i = 1; i < 4; i++)
        {
           if (i <= number)
            {
                closePipes[i - 1].SetActive(false);
                pipes[i - 1].SetActive(true);
            }
        }
    }

    private void CloseAllPipes()
    {
        int countClosePipes = closePipes.Length;
        int countPipes = pipes.Length;

        for (int i = 0; i < countClosePipes; i++)
        {
            closePipes[i].SetActive(true);
        }

        for (int i = 0; i < countPipes; i++)
        {
            pipes[i].SetActive(false);
        }
    }

    public void SetAdditionalCost(int value)
    {
        int countPipes = pipes.Length;

        for (int i = 0; i < countPipes; i++)
        {
            // Only a pipe whose first MonoBehaviour implements IDispenserObject gets the cost.
            if (pipes[i].GetComponent<MonoBehaviour>() is IDispenserObject)
            {
                (pipes[i].GetComponent<MonoBehaviour>() as IDispenserObject).SetAdditionalCost(value);
            }
        }
    }

    /// <summary>
    /// The number is 1-based, matching the levels in TurnOnPipe.
    /// </summary>
    public GameObject GetPipe(int number)
    {
        return pipes[number - 1];
    }
}
