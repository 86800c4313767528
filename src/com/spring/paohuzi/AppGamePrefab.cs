/*
 * Lobby tile for one app or game: Init stores the lobby and id and shows the sprite named "app_"
 * plus the id, and while enabled a click forwards that id to the lobby's appGameOnClick.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    public class AppGamePrefab : MonoBehaviour
    {

        int id;

        public UISprite appIcon;

        public UISprite selectedSprite;

        LobbyPanel lobbyPanel;

        public string functionName;

        public void Init(LobbyPanel lobbyPanel, int id)
        {
            this.lobbyPanel = lobbyPanel;
            this.id = id;
            appIcon.spriteName = "app_" + id;
            appIcon.MakePixelPerfect();

        }

        void Start()
        {

        }

        void OnClick()
        {
            if (enabled && lobbyPanel != null)
            {
                lobbyPanel.appGameOnClick(id);
            }
        }
    }
}
