/*
 * Holds the ingredients the player carries, up to a capacity of 2 to 4. The list is changed only
 * by four notifications registered in Init, and each change posts "OnInventoryUpdate" with the
 * list. Init must run before any other member, because inventory stays null until then. The
 * GetItem overloads choose which carried ingredient to use. Those taking additional first look for
 * an item that, with additional, fits a revealed order of a seated client in CustomerManager.
 * Failing that, they return the first item whose Value is in requiredValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using AudioManager = Cyvatix.Audio.AudioManager;

public class InventoryManager : LocalSingletonBehaviour<InventoryManager>
{
    /// <summary>
    /// Set only by Init; InventoryIsFull and AddToInventory compare the list size against it.
    /// </summary>
    private int capacity;
    private const int minCapacity = 2;

    public List<Ingredient> inventory{get;  private set;}

    public bool InventoryIsFull { get { return inventory.Count >= capacity; } }

    public void Init(int _capacity)
    {
        // Example: 1 becomes 2, 3 stays 3, and 7 becomes 4.
        capacity = Mathf.Clamp(_capacity, minCapacity, 4);
        inventory = new List<Ingredient>(capacity);
        // Each notification name matches a private handler method of this class below.
        NotificationCenter.DefaultCenter().AddObserver(this, "AddToInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "UpdateInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "ClearInventory");
        NotificationCenter.DefaultCenter().AddObserver(this, "RemoveFromInventory");
    }

    public bool Contains(Ingredient item)
    {
        return inventory.Contains(item);
    }
    
    /// <summary>
    /// True when any carried ingredient's Value appears in requiredValues; an empty inventory gives
    /// false.
    /// </summary>
    public bool Contains(List<int> requiredValues)
    {
        var loopCount = inventory.Count;
        for (int i = 0; i < loopCount; i++)
        {
            if (requiredValues.Contains(inventory[i].Value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first carried item, in inventory order, whose Value is allowed, or null when
    /// none is.
    /// </summary>
    public Ingredient GetItem(List<int> requiredValues)
    {
        var itemsInInventory = inventory;
        if (itemsInInventory.Count == 0)
            return null;

        var count = itemsInInventory.Count;
        for (int i = 0; i < count; i++)
        {
            if (requiredValues.Contains(itemsInInventory[i].Value))
            {
                return itemsInInventory[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Checks seated clients in list order, then each of their orders, then each carried item, and
    /// the first hit wins. An item fits when its Value plus additional equals the order's
    /// ingredient Value, or, if removeValue is not -1, equals that Value minus removeValue.
    /// Example: an item of 4 with additional 2 fits an order of 6; with removeValue 3, it also fits
    /// an order of 9.
    /// </summary>
    public Ingredient GetItem(List<int> requiredValues, int additional, int removeValue = -1)
    {
        var itemsInInventory = inventory;
        if (itemsInInventory.Count == 0)
            return null;
        
        var icount = itemsInInventory.Count;
        List<ClientController> clients = LocalSingletonBehaviour<CustomerManager>.I.Clients;
            foreach (var t in clients)
            {
                if (t.CurrentClient != null && t.CurrentClient.Orders != null)
                {
                    foreach (var order in t.CurrentClient.Orders)
                    {
                        for (int i = 0; i < icount; i++)
                        {
                            // Unrevealed orders never match, so an item meant for them can only be
                            // returned by the fallback loop below.
                            if (order.Revealed)
                            {
                                if (requiredValues.Contains(itemsInInventory[i].Value))
                                {
                                    if ((itemsInInventory[i].Value + additional).Equals(order.ingredient.Value))
                                    {
                                        return itemsInInventory[i];
                                    }

                                    if (!removeValue.Equals(-1))
                                    {
                                        if ((itemsInInventory[i].Value + additional).Equals(order.ingredient.Value - removeValue))
                                        {
                                            return itemsInInventory[i];
                                        }   
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // Fallback when no revealed order fits: behaves like the one-argument overload.
            for (int i = 0; i < icount; i++)
            {
                if (requiredValues.Contains(itemsInInventory[i].Value))
                {
                    return itemsInInventory[i];
                }
            }

        return null;
    }
    
    /// <summary>
    /// Works like the previous overload but tries every value in removeValues as the subtracted
    /// amount. A null or empty list leaves only the exact match.
    /// </summary>
    public Ingredient GetItem(List<int> requiredValues, int additional, List<int> removeValues)
    {
        var itemsInInventory = inventory;
        if (itemsInInventory.Count == 0)
            return null;
        
        var icount = itemsInInventory.Count;
        List<ClientController> clients = LocalSingletonBehaviour<CustomerManager>.I.Clients;
            foreach (var t in clients)
            {
                if (t.CurrentClient != null && t.CurrentClient.Orders != null)
                {
                    foreach (var order in t.CurrentClient.Orders)
                    {
                        for (int i = 0; i < icount; i++)
                        {
                            if (order.Revealed)
                            {
                                if (requiredValues.Contains(itemsInInventory[i].Value))
                                {
                                    if ((itemsInInventory[i].Value + additional).Equals(order.ingredient.Value))
                                    {
                                        return itemsInInventory[i];
                                    }

                                    if (removeValues != null && removeValues.Count > 0)
                                    {
                                        foreach (var rValue in removeValues)
                                        {
                                            if ((itemsInInventory[i].Value + additional).Equals(order.ingredient.Value - rValue))
                                            {
                                                return itemsInInventory[i];
                                            }   
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            
            for (int i = 0; i < icount; i++)
            {
                if (requiredValues.Contains(itemsInInventory[i].Value))
                {
                    return itemsInInventory[i];
                }
            }

        return null;
    }

    /// <summary>
    /// Null data is ignored without any callback. A full inventory reports FailedCallback and adds
    /// nothing. Otherwise the pickup sound plays, the item is added, the update is posted, and
    /// SuccessfulCallback follows.
    /// </summary>
    private void AddToInventory(Notification notification)
    {
        if (notification.data == null)
            return;
        
        if (inventory.Count == capacity)
        {
            if (notification.sender is INotificationCallback)
                (notification.sender as INotificationCallback).FailedCallback();
            return;
        }

        AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), AudioManager.TypesAudioSource.Sfx, false);
        
        Ingredient ing = notification.data as Ingredient;
        inventory.Add(ing);
        
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
        if (notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();
    }

    /// <summary>
    /// Expects data as an Ingredient[] of base and addition, and replaces the base with the result
    /// of Ingredient's + operator, which moves to the end of the list. A missing or uncarried base
    /// returns without notifying anyone. Null data skips the change but still posts the update and
    /// reports success.
    /// </summary>
    private void UpdateInventory(Notification notification)
    {
        if (notification.data != null)
        {
            Ingredient targetBase = (notification.data as Ingredient[])[0];
            Ingredient addition = (notification.data as Ingredient[])[1];
            
            if (targetBase == null || !inventory.Contains(targetBase))
                return;


            Ingredient result = targetBase + addition;

            inventory.Remove(targetBase);
            inventory.Add(result);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
        if (notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();
    }
    /// <summary>
    /// Success is reported only when there was something to clear. Listeners get
    /// "OnInvetoryCleared", under that exact name, before the update.
    /// </summary>
    private void ClearInventory(Notification notification)
    {
        if (inventory.Count > 0 && notification.sender is INotificationCallback)
            (notification.sender as INotificationCallback).SuccessfulCallback();

        inventory.Clear();
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInvetoryCleared");
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }
    
    /// <summary>
    /// Sends no callback; removing an item that is not carried leaves the list as it is but still
    /// posts the update.
    /// </summary>
    private void RemoveFromInventory(Notification notification)
    {
        inventory.Remove(notification.data as Ingredient);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }

}
