using Cyvatix.Core;
using System.Collections.Generic;

// Менеджер комбинаций
public class ComboManager : LocalSingletonBehaviour<ComboManager>
{
    // перечисление, которые могут быть в комбинации
    public enum ActionTypes
    {
        GiveMenu,
        CompleteOrder,
        TakePayment
    }

    // очередь, в которую записываются действия игрока, если последовательность однотипных действий нарушается
    // то очередь обновляется
    public List<ActionTypes> TypesQueue = new List<ActionTypes>();

    // инит обработок
    public override void DoAwake()
    {
        base.DoAwake();

        NotificationCenter.DefaultCenter().AddObserver(this, "OnMenuGived");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTakePayment");
    }

    // обработка выдачи меню
    private void OnMenuGived(Notification notification)
    {
        CheckCombo(ActionTypes.GiveMenu, notification.sender.transform.position, notification.sender);
    }

    // обработка окончания приготовления заказа
    private void OnOrderCompleted(Notification notification)
    {
        CheckCombo(ActionTypes.CompleteOrder, notification.sender.transform.position, notification.sender);
    }

    // обработка взятия платежа
    private void OnTakePayment(Notification notification)
    {
        CheckCombo(ActionTypes.TakePayment, notification.sender.transform.position, notification.sender);
    }

    // обработка комбинации
    private void CheckCombo(ActionTypes type, UnityEngine.Vector3 pos, UnityEngine.Component sender)
    {
        DataCombo dataCombo = new DataCombo();

        if (TypesQueue.Count > 0)
        {
            if (TypesQueue[TypesQueue.Count - 1] != type)
            {
                TypesQueue.Clear();
                TypesQueue.Add(type);
            }
            else
            {
                TypesQueue.Add(type);

                dataCombo.Position = pos;
                dataCombo.ValueCombo = TypesQueue.Count - 1;
                dataCombo.ActionTypes = type;

                dataCombo.ClientController = (ClientController)sender;

                NotificationCenter.DefaultCenter().PostNotification(this, "SuccessCombo", dataCombo);
            }
        }
        else
        {
            TypesQueue.Add(type);
        }

        // отсылаем сообщения, если была комбинация то все ок, если нет задача не активна
        NotificationCenter.DefaultCenter().PostNotification(this, "GiveOrderTask", dataCombo);
        NotificationCenter.DefaultCenter().PostNotification(this, "TakeMoneyTask", dataCombo);
        NotificationCenter.DefaultCenter().PostNotification(this, "GiveMenuTask", dataCombo);
    }
}


// данные по комбинации
public class DataCombo
{

    // позиция в которой произошла комбинация
    public UnityEngine.Vector3 Position;

    // позиция в последовательности очереди, которая считается как комбинация
    public int ValueCombo;

    // тип действия т.е. выполнении задачи которая считается комбинацией
    public ComboManager.ActionTypes ActionTypes;

    public ClientController ClientController;

    public DataCombo()
    {

    }

    public DataCombo(UnityEngine.Vector3 Position, int ValueCombo, ComboManager.ActionTypes ActionTypes, ClientController ClientController)
    {
        this.Position = Position;
        this.ValueCombo = ValueCombo;
        this.ActionTypes = ActionTypes;
        this.ClientController = ClientController;
    }
}
