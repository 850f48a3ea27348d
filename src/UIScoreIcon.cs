using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

// класс отвечающий за отображение иконки количества прибыли в левом верхнем углу
public class UIScoreIcon : MonoBehaviour
{
    // объект заполнения
    [SerializeField]
    private GameObject fillObject;

    // объект заднего фона
    [SerializeField]
    private GameObject backgroundObject;

    // спрайт для заднего фона когда игрок не прошел чекпоинт
    [SerializeField]
    private Sprite backgroundEmpty;

    // спрайт для заднего фона когда игрок прошел чекпоинт
    [SerializeField]
    private Sprite backgroundNormal;

    // спрайт иконки когда игрок прошел чекпоинт на повышение
    [SerializeField]
    private Sprite iconFullExpert;

    // в процессе прохождения чекпоинта на повышение
    [SerializeField]
    private Sprite iconExpert;

    // когда игрок еще не прошел норматив чекпоинт выручки
    [SerializeField]
    private Sprite iconNormal;

    private Level level;

    // инит наблюдателей
    private void Start()
    {
        // добавление обработки, будет вызвано при получении сообщения из центра уведомлений  с ключом "OnMoneyCountChanged"
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
    }

    // обработка изменения количество денег
    private void OnMoneyCountChanged(Notification notification)
    {
        if (level == null)
        {
            level = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
        }

        if ((int)notification.data > level.Goal)
        {
            if ((int)notification.data >= level.Expert)
            {
                fillObject.GetComponent<Image>().sprite = iconFullExpert;
                fillObject.GetComponent<Image>().fillAmount = 1;
            }
            else
            {
                fillObject.GetComponent<Image>().sprite = iconExpert;
                fillObject.GetComponent<Image>().fillAmount = ((float)LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel - level.Goal) / (level.Expert - level.Goal);
            }
            backgroundObject.GetComponent<Image>().sprite = backgroundNormal;
        }
        else
        {
            backgroundObject.GetComponent<Image>().sprite = backgroundEmpty;
            fillObject.GetComponent<Image>().sprite = iconNormal;
            fillObject.GetComponent<Image>().fillAmount = (float)LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel / level.Goal;
        }
    }
}
