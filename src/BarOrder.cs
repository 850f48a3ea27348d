/*
 * Holds an ingredient, a float time and the sending component, all fixed once by the constructor.
 */
using UnityEngine;

public class BarOrder
{
    public Ingredient Ingredient { get; private set; }
    public float Time { get; private set; }
    public Component Sender { get; private set; }

    public BarOrder(Ingredient ingredient, float time, Component sender)
    {
        Ingredient = ingredient;
        Time = time;
        Sender = sender;
    }
}
