/*
 * Decorates one lobby table with random avatars. With isShow set it shows all three heads and
 * turns the collider off. Otherwise it shows zero to two heads and turns the collider on, so
 * OnClick asks the stored LobbyPanel to enter a game room.
 */
using UnityEngine;
using com.spring.paohuzi;
using com.spring.paohuzi.socket;
using ALMETRA;
using com.spring.paohuzi.domain;
using garnotix.units;

namespace com.spring.paohuzi
{
    public class TablePrefab : MonoBehaviour
    {
        public UISprite head0;
        public UISprite head1;
        public UISprite head2;
        public UISprite TableSprite;
        public BoxCollider boxCollider;
        private LobbyPanel mLobbyPanel;
 
        public void setInit(bool isShow, LobbyPanel lobbyPanel)
        {
            mLobbyPanel = lobbyPanel;
            if (isShow)
            {
                // Random.Range with ints excludes 6, so rand is 2 to 5 and the three sprite
                // suffixes run from 1 to 6.
                int rand = Random.Range(2,6);
                head0.gameObject.SetActive(true);
                head1.gameObject.SetActive(true);
                head2.gameObject.SetActive(true);
                head0.spriteName = "touxiang_" + rand;
                head1.spriteName = "touxiang_" + (rand - 1);
                head2.spriteName = "touxiang_" + (rand + 1);
                boxCollider.enabled = false;
                TableSprite.spriteName = "mingzuo";
            }else{
                head0.gameObject.SetActive(false);
                head1.gameObject.SetActive(false);
                head2.gameObject.SetActive(false);
                int rand = Random.Range(2,6);
                // rand 2 or 5 gives two heads, 4 gives one, and 3 gives none.
                if (rand % 3 == 2)
                {
                    head0.gameObject.SetActive(true);
                    head1.gameObject.SetActive(true);
                    head0.spriteName = "touxiang_" + rand;
                    head1.spriteName = "touxiang_" + (rand - 1);
                }else if (rand % 3 == 1)
                {
                    head0.gameObject.SetActive(true);
                    head0.spriteName = "touxiang_" + rand;
                }
                boxCollider.enabled = true;
                TableSprite.spriteName = "anzuo";
            }
        }

        void OnClick()
        {
            mLobbyPanel.goGameRoom();
        }
    }

}
