/*
 * Puts a user's avatar into a RawImage. The texture comes from the shared avatar cache when
 * present; otherwise it is requested through the Facebook Graph API, and the returned texture is
 * shown and cached.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace CryptoKing
{
    [RequireComponent (typeof(RawImage))]
    public class RankingAvatarLoader : MonoBehaviour
    {
        [Header ("Required Fields")]
        [SerializeField]
        private RawImage image;
        [SerializeField]
        private PlayerAvatarCache avatarCache;


        [Header ("Configuration Fields")]
        [SerializeField]
        private string graphAPIQuery = string.Empty;

        string userID = string.Empty;



        public void LoadAvatar (string userID)
        {
            // A null or empty ID is ignored and leaves the current texture in place.
            if (userID == null || userID.Equals (string.Empty))
                return;

            // Stored so OnAvatarLoaded knows which ID to cache the texture under.
            this.userID = userID;

            if (this.avatarCache.ContainsKey (userID))
            {
                this.image.texture = this.avatarCache [userID];
            }
            else
            {
                var destRect = this.image.rectTransform.rect;
                // Requests the avatar at the image's current rect size; the answer arrives later
                // in OnAvatarLoaded.
                FB.API (string.Format (this.graphAPIQuery, userID, destRect.width, destRect.height), HttpMethod.GET, this.OnAvatarLoaded);
            }
        }



        private void Awake ()
        {
            this.InitializeComponentVar (ref this.image);
        }

        private void OnAvatarLoaded (IGraphResult result)
        {
            var texture = result.Texture;
            // A null texture leaves both the image and the cache unchanged.
            if (texture != null)
            {
                // A row destroyed before the answer has no image to set; the texture is still cached.
                if (this.image != null)
                    this.image.texture = texture;
                this.avatarCache.Add (userID, texture);
            }
        }
    }
}
