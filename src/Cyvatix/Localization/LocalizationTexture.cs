using UnityEngine;
using UnityEngine.UI;

namespace Cyvatix.Localization
{
    /// <summary>
    /// Реализует какждый объект который работает с изображением.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Cyvatix/Localization/Texture")]
    public class LocalizationTexture : LocalizationObject
    {
        /// <summary>
        /// Ссылка на локализуемое изображение.
        /// </summary>
        [Tooltip("Ссылка на локализуемое изображение.")]
        [SerializeField]
        protected Image m_image;

        /// <summary>
        /// Спрайт, созданный этим объектом.
        /// </summary>
        private Sprite m_sprite;

        /// <summary>
        /// Start calls on the frame when a script is enabled just before any of the Update methods are called the first time.
        /// </summary>
        protected override void Start()
        {
            m_image = m_image != null ? m_image : GetComponent<Image>();
            if (m_image == null)
            {
                Debug.LogWarning("Компонент Image не найден.");
            }

            base.Start();
        }

        /// <summary>
        /// Обновить.
        /// </summary>
        /// <returns>Обновление завершилось удачно.</returns>
        protected override bool UpdateValue()
        {
            if (m_image == null) // Нужный компонет не найден. Просто завершаем процедуру.
            {
                return false;
            }

            if (!LocalizationManager.IsInit) // Если не было инициализации, то процедура пропускается.
            {
                return false;
            }

            var texture = LocalizationManager.Instance.GetTexture(KeyName) as Texture2D;
            if (texture == null)
            {
                return false;
            }

            DestroyImmediate(m_sprite);
            m_image.sprite = m_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
            return m_image.sprite != null;
        }
    }
}
