/*
 * Turns a level's table data into per-table client lists, queues clients once their scheduled time
 * has passed, and hands queued clients to free seat controllers. CheckTables copies the level's
 * tables into the tables field and sets seat visibility. DoInit then creates one queue per table
 * number, so it must run after CheckTables or the queue dictionary stays empty. On each call,
 * AddClientInQueue moves due clients from table lists into queues, and ActivateClient dequeues one
 * client for each unreserved controller whose Index matches a table number. RemainedClients counts
 * clients still waiting in both places.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RENDATIA;
using Cyvatix.Core;
using UnityEngine;

public class CustomerManager : LocalSingletonBehaviour<CustomerManager>
{
    /// <summary>
    /// Scene seat controllers; each is linked to a table when its Index equals that table's Number.
    /// </summary>
    [SerializeField] private List<ClientController> clients;
    public List<ClientController> Clients{get{return clients;}}
    /// <summary>
    /// Keyed by table number; created in DoInit, filled by AddClientInQueue, drained by
    /// ActivateClient and emptied by KillAllCustomers.
    /// </summary>
    private Dictionary<int, Queue<Client>> clientsQueue = new Dictionary<int, Queue<Client>>();
    /// <summary>
    /// Working copies built by CheckTables; their client lists shrink as clients are queued, while
    /// the level's own table lists stay as they were.
    /// </summary>
    private List<Table> tables = new List<Table>();
    private static float _arrivalTimeError = 0.5f; // offset, при котором клиент, который скоро должен прибыть, перестает ждать и приходит
    /// <summary>
    /// The parameter shadows the field, so the copies are added through this.tables. Repeated calls
    /// append more tables, because the field is not cleared here.
    /// </summary>
    public void CheckTables(List<Table> tables)
    {
        int levelTablesCount = tables.Count;
        for (int i = 0; i < levelTablesCount; i++)
        {
            var table = tables[i];
            List<Client> tableClients = new List<Client>();
            List<Client> levelClients = table.Clients;

            for (int j = 0; j < levelClients.Count; j++)
            {
                List<ClientOrder> clientOrders = new List<ClientOrder>();
                int clientOrdersCount = levelClients[j].Orders.Count;
                for (int l = 0; l < clientOrdersCount; l++)
                    {
                        // Null orders and orders without an ingredient are skipped, so a client
                        // can end up with fewer orders than the level lists, or none at all.
                        if (levelClients[j].Orders[l] == null)
                            continue;
                        if(levelClients[j].Orders[l].ingredient == null)
                            continue;
                        ClientOrder clientOrder = new ClientOrder(GameConst.GetIngredientWithValue(levelClients[j].Orders[l].ingredient.Value));
                        clientOrders.Add(clientOrder);
                    }
                tableClients.Add(new Client(levelClients[j].Type, levelClients[j].Time, levelClients[j].Delay, clientOrders));
                // Indexing by j works because exactly one client is added for each j; the wait
                // bonus depends on the current scene world.
                tableClients[j].TimeWait += GameConst.GetTimeWaitForCustomers(GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
            }
            this.tables.Add(new Table(table.Tag, table.Number, tableClients));
        }
        
        // With no argument, SetActiveTables checks seats against the copies just built.
        SetActiveTables();
    }

    /// <summary>
    /// A seat counts as in the level when some table Number equals its Index. "L" seats have their
    /// MainParent shown or hidden to match. "P" seats are only turned off when absent and are
    /// otherwise left alone, and any other tag is ignored. A "P" seat must be a
    /// PhotoZoneClientController, or the cast throws.
    /// </summary>
    public void SetActiveTables(List<Table> tables = null)
    {
        if (tables == null)
            tables = this.tables;   
        int loopCount = tables.Count;
        foreach (ClientController clientController in clients)
        {
            bool isInLevel = false;
            for (int i = 0; i < loopCount; i++)
            {
                if (tables[i].Number == clientController.Index)
                {
                    isInLevel = true;
                    break;
                }
            }

            if(clientController.tagTable.Equals("L"))
            clientController.MainParent.SetActive(isInLevel);
            if (clientController.tagTable.Equals("P") && !isInLevel)
                ((PhotoZoneClientController) clientController).TurnOff();
        }
    }

    /// <summary>
    /// The ContainsKey check means tables sharing a number share one queue; calling this again
    /// keeps existing queues and their clients.
    /// </summary>
    public void DoInit()
    {
        int loopCount = tables.Count;
        for (int i = 0; i < loopCount; i++)
        {
            if (!clientsQueue.ContainsKey(tables[i].Number))
            {
                clientsQueue.Add(tables[i].Number, new Queue<Client>());
            }
        }
    }

    /// <summary>
    /// Example: at time 12, a table whose clients have Time 5, 12 and 20 enqueues the first two in
    /// list order and keeps the one at 20.
    /// </summary>
    public void AddClientInQueue(float time)
    {
        int tablesCount = tables.Count;
        
        for (int i = 0; i < tablesCount; i++)
        {

            Table t = tables[i];
            for (int j = 0; j < t.Clients.Count; j++)
            {
                if (t.Clients[j].Time <= time)
                {
                    // Needs DoInit to have created this table's queue; otherwise the indexer
                    // throws KeyNotFoundException.
                    clientsQueue[tables[i].Number].Enqueue(t.Clients[j]);
                    t.Clients.Remove(t.Clients[j]);
                    // Removal shifts the next client into slot j, so j is stepped back to examine
                    // it.
                    j--;
                }
            }            
        }
    }

    /// <summary>
    /// Each unreserved controller takes at most one client per call, from the queue keyed by its
    /// own Index; controllers with no matching queue are skipped.
    /// </summary>
    public void ActivateClient(float time)
    {
        int clientsCount = clients.Count;
        for (int i = 0; i < clientsCount; i++)
        {
            // clientsQueue.Count only shows that queues exist; whether a queue holds a client is
            // checked further down.
            if (!clients[i].IsReserved && clientsQueue.Count > 0)
            {
                Queue<Client> queue;
                bool result = clientsQueue.TryGetValue(clients[i].Index, out queue);
                if (result)
                {
                    if (clientsQueue[clients[i].Index].Count > 0)
                    {
                        Client client = clientsQueue[clients[i].Index].Dequeue();
                        
                        bool forceAppear = false;
                        // Example with time 10: client.Time 9.7 gives offset 0.3, within the 0.5
                        // margin, so the client appears at once; client.Time 8 gives offset 2, so
                        // the client waits out its Delay first.
                        if (Mathf.Approximately((float)client.Time, time))
                        {
                            forceAppear = true;
                        }
                        else
                        {
                            float offset = Mathf.Abs(time - client.Time);
                            forceAppear = offset <= _arrivalTimeError;
                        }
                        
                            StartCoroutine(ClientAppearing(clients[i], client, forceAppear));
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Only queued clients are dropped; clients still in the table lists remain and count in
    /// RemainedClients.
    /// </summary>
    public void KillAllCustomers()
    {
        clientsQueue.Clear();
        for (int i = 0; i < clients.Count; i++)
        {
            clients[i].Kick();
        }
    }

    /// <summary>
    /// The controller is reserved before any waiting, so ActivateClient skips it during the delay
    /// and no second client is given to it.
    /// </summary>
    public IEnumerator ClientAppearing(ClientController controller, Client client, bool forceAppear)
    {
        controller.IsReserved = true;

        if (forceAppear)
            controller.Init(client);
        else
        {
            float currentDelay = 0;
            // Adds up frame time until it exceeds Delay; even a Delay of 0 waits one frame,
            // because the first check passes while currentDelay is 0.
            while (currentDelay <= client.Delay)
            {
                currentDelay += Time.deltaTime;
                yield return null;
            }
            
            controller.Init(client);
        }
        

        // The count is taken after Init, once the client has left the queue, so the clock shows
        // clients not yet seated.
        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(RemainedClients());
    }


    /// <summary>
    /// A seat is occupied when its controller has a CurrentClient; queued clients and clients still
    /// in the table lists do not count.
    /// </summary>
    public bool IsAnyTableOccupied()
    {
        int clientsCount = clients.Count;
        for (int i = 0; i < clientsCount; i++)
        {
            if (clients[i].CurrentClient != null)
                return true;
        }

        return false;
    }


    /// <summary>
    /// Sums clients still scheduled in the table lists and clients waiting in queues; seated
    /// clients are not included.
    /// </summary>
    public int RemainedClients()
    {
        int value = 0;
        
        foreach (var table in tables)
        {
            value += table.Clients.Count;
        }
        
        foreach (var queueIndex in clientsQueue.Keys)
        {
            value += clientsQueue[queueIndex].Count;
        }

        return value;
    }
}
