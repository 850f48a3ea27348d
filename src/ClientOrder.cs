/*
 * Wraps one requested ingredient with a flag that starts hidden and is set once the client orders.
 */
using UnityEngine;

public class ClientOrder
{
    public Ingredient ingredient { get; private set; }
    public bool Revealed { get; set; }

    public ClientOrder(Ingredient _ingredient)
    {
        ingredient = _ingredient;
        Revealed = false;
    }
}
