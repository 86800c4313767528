/*
 * Lets the player choose an avatar from a row of four common heads and ten VIP heads, and applies
 * the choice through UserClient. sendSetHead compares curHeadId with the avatar captured when the
 * panel opened. Ids above 100 are allowed up to 100 plus twice the VIP level. Any other id needs
 * the shop item shopId in myPropDict, or a purchase. A purchase goes through buyHead and the
 * BuyShop response, which then sends the avatar and refreshes items. goShop closes this panel and
 * its parent and opens ShopPanel.
 */
using UnityEngine;
using com.spring.paohuzi.socket;
using com.spring.paohuzi.domain;

/** 
 * 改头像界面 
 */
namespace com.spring.paohuzi

{
    public class ChooseHeadPanel : MonoBehaviour
    {
        public GameObject commonGrid;
        public GameObject vipGrid;
        public GameObject chooseFrame;
        public GameObject wait;
        /// <summary>
        /// The avatar at the time of opening. sendSetHead sends a change only when curHeadId
        /// differs from it.
        /// </summary>
        private int startHeadId;
        public int curHeadId;
		/// <summary>
		/// The key into shopPropDict and myPropDict used for heads with ids of 100 or less.
		/// </summary>
		public int shopId;
        public GameObject curChoose;
        public GameObject ShopPanel;
        public UserInofPanel userInfoPanel;
        public Game game;


        void OnEnable()
        {
            // The BuyShop listener lives while the panel is open. A null game reference marks the
            // first opening; the head items are created only once and reused after that.
            PhotonClient.addOpListener(ALMETRA.Operations.OperationCode.BuyShop, responseBuyShop);
            if (game == null)
            {
                game = Game.game;
                startHeadId = game.myPlayer.Avatar;
                curHeadId = startHeadId;


                // Items sit 230 units apart along x, so item 3 is at x 690.
                float spacing = 230;
                for (int i = 0; i < 4; i++)
                {
                    GameObject itme = (GameObject)Instantiate(Resources.Load("Prefabs/headPrefabs"));
                    itme.name = "item" + i;
                    itme.transform.parent = commonGrid.transform;
                    itme.transform.localPosition = new Vector3(spacing * i, 0, 0);
                    itme.transform.localScale = new Vector3(1, 1, 1);
                    HeadPrefabs head = itme.GetComponent<HeadPrefabs>();
                    head.init(i, false, this, true);

                }

                for (int i = 0; i < 10; i++)
                {
                    GameObject itme = (GameObject)Instantiate(Resources.Load("Prefabs/headPrefabs"));
                    itme.name = "item" + i;
                    itme.transform.parent = vipGrid.transform;
                    itme.transform.localPosition = new Vector3(spacing * i, 0, 0);
                    itme.transform.localScale = new Vector3(1, 1, 1);

                    HeadPrefabs head = itme.GetComponent<HeadPrefabs>();
                    // VIP head i is unlocked when the VIP level is at least i + 1, so VIP 3
                    // unlocks the first three. Common heads are always unlocked.
                    head.init(i, true, this,(game.myPlayer.VIP >= i + 1));
                }

            }
            else
            {
                // On reopening, the start avatar is re-read and the unlock state is recomputed
                // from the current VIP level.
                startHeadId = game.myPlayer.Avatar;
                curHeadId = startHeadId;
                for (int i = 0; i < commonGrid.transform.childCount; i++)
                {
                    Transform trans = commonGrid.transform.GetChild(i);
                    HeadPrefabs head = trans.GetComponent<HeadPrefabs>();
                    head.setChoose();
                    head.setTextureActive(true); 
                }
                for (int i = 0; i < vipGrid.transform.childCount; i++)
                {
                    Transform trans = vipGrid.transform.GetChild(i);
                    HeadPrefabs head = trans.GetComponent<HeadPrefabs>();
                    head.setChoose();
                    head.setTextureActive((game.myPlayer.VIP >= i + 1)); 
                }


            }


        }


        void OnDisable()
        {
            // Removing the listener stops a closed panel from handling BuyShop responses.
            PhotonClient.removeOpListener(ALMETRA.Operations.OperationCode.BuyShop, responseBuyShop);
        }

        public void sendSetHead()
        {
            if (startHeadId != curHeadId)
            {
                bool isSet = false;

                // Example: with VIP 2, ids 101 to 104 are accepted, while 105 prompts the shop
                // with messageDict[15].
                if (curHeadId > 100)
                {
                    if (curHeadId <= 100 + game.myPlayer.VIP*2)
                    {
                        isSet = true;
                    }
                    else
                    {
                        game.choosePrompt(game.messageDict[15], "goShop", "", gameObject);
                    }

                }
                else
                {
                    // An owned item applies at once. Otherwise shopPropDict must contain shopId
                    // for the price lookups below.
                    if (game.myPropDict.ContainsKey(shopId))
                    {
                        isSet = true;
                    }

                    if (isSet == false)
                    {
                        // With too little gold, the price is inserted at character 6 of
                        // messageDict[22]. Otherwise it goes on a new line before the last two
                        // characters of messageDict[16], with buyHead as the confirm action.
                        if (game.myPlayer.Gold < game.shopPropDict[shopId].price)
                        {
                            string str = game.messageDict[22];
                            str = str.Insert(6, game.shopPropDict[shopId].price + string.Empty);            
                            game.choosePrompt(str, "goShop", "", gameObject);
                        }
                        else
                        {

                            string str = game.messageDict[16];
                            str = str.Insert(str.Length - 2, "\n" + game.shopPropDict[shopId].price + string.Empty);
                            game.choosePrompt(str, "buyHead", "", gameObject);
                        }
                    }
                }

                // Only an allowed change sends the avatar and closes the panel. Prompt paths leave
                // it open.
                if (isSet)
                {

                    UserClient.eidAvatar((byte) curHeadId);
                    gameObject.SetActive(false);
                }


            }
            else
            {
                gameObject.SetActive(false);

            }

        }

        void buyHead()
        {
            // The wait overlay stays up until responseBuyShop hides it.
            wait.SetActive(true);
            UserClient.BuyShop(game.shopPropDict[shopId].id);
        }

        void goShop()
        {
            gameObject.SetActive(false);

            // The parent is closed too, so only ShopPanel remains visible.
            gameObject.transform.parent.gameObject.SetActive(false);
            ShopPanel.SetActive(true);
        }

        void responseBuyShop(int code, PhotonData data) 
        {
            wait.SetActive(false);
            // Code 0 sends the chosen avatar, refreshes the items and closes the panel. Any other
            // code only hides the wait overlay.
            if (code == 0)
            {
                UserClient.eidAvatar((byte)curHeadId);
				UserClient.GetItems ();
                gameObject.SetActive(false);
            }

        }



    }
}
