using Cyvatix.Core;
using TMPro;
using UnityEngine;

// класс для отображения денег у игрока в игре
public class UIPiasters : MonoBehaviour
{
    // текст для отображения текущего кол. денег
    [SerializeField]
    private TextMeshProUGUI text;

    // инит наблюдателя
    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnPiastreCountChanged");
        LocalSingletonBehaviour<LevelLoopManager>.I.OnLocalEarnedPiastersChanged += OnLocalEarnedPiastersChanged;
    }

    // инит текста при запуске скрипта
    private void Start()
    {
        GlobalSingletonBehaviour<UserData>.I.LoadPiasters();
        SetPiastersText(GlobalSingletonBehaviour<UserData>.I.Piasters);
    }

    private void OnLocalEarnedPiastersChanged(int value)
    {
        SetPiastersText(GlobalSingletonBehaviour<UserData>.I.Piasters + LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters);
    }

    // обработка изменение количество денег
    private void OnPiastreCountChanged(Notification notification)
    {
        SetPiastersText((int)notification.data + LocalSingletonBehaviour<LevelLoopManager>.I.LocalEarnedPiasters);
    }

    // установка значения текста
    private void SetPiastersText(int value)
    {
        text.text = value.ToString();
    }
}
