/*
 * Runs once at startup to give the profile system its fields. It collects every BaseValueProvider
 * on the common-fields and default-player objects, gets the optional cipher, and passes them with
 * the save version to ProfilesManager.Initialize. Every path ends by destroying this object. A
 * later copy finds IsInitialized already set and removes itself without doing anything.
 */
using Cyvatix.Tools;
using UnityEngine;

namespace Cyvatix.Profiles
{
    [AddComponentMenu("Cyvatix/Profile/ProfileInitialiser")]
    public class ProfileInitialiser : MonoBehaviour
    {
        [SerializeField]
        private CryptProvider crypt;

        [SerializeField]
        private GameObject defaultPlayerFields;
        [SerializeField]
        private GameObject commonFields;

        [SerializeField]
        private float version;

        private void Awake()
        {
            if ( ProfilesManager.Instance.IsInitialized == true )
            {
                Destroy(this.gameObject);
                return;
            }

            if ( this.defaultPlayerFields == null )
            {
                Debug.LogError("Не установлен префаб игрока по умолчанию.");
                Destroy(this.gameObject);
                return;
            }

            // A missing common-fields object gives settings with no common fields.
            var common = this.commonFields == null ? new BaseValueProvider[0] : this.commonFields.GetComponents<BaseValueProvider>();
            var player = this.defaultPlayerFields.GetComponents<BaseValueProvider>();
            // A missing CryptProvider is allowed, and null is then passed on as the cipher.
            var crypt = this.crypt == null ? null : this.crypt.GetCrypt();

            ProfilesManager.Instance.Initialize(common, player, version, crypt);

            Destroy(this.gameObject);
        }
    }
}
