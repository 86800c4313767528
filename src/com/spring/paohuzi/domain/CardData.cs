/*
 * Holds one card's id, display flags and last game action; setting id also derives type. Ids below
 * 50 give types 0–9, and ids from 50 up give 10–19.
 */
using garnotix.units;

namespace com.spring.paohuzi.domain
{
	public class CardData
	{
		private byte cardId;
		private int 	cardType;

		public byte 	gameAction;

		public bool isVerso = false;
		//是否透明
		public bool isAlpha = false;
		//是否是灰色
		public bool isGrey = false;

		public byte id
		{
			set{
				cardId = value;
				setType();
			}
			get{
				return cardId;
			}
		}

		public int type
		{
			get{
				return cardType;
			}
		}

		public CardData clone()
		{
			CardData cd = new CardData();
			// Copying through the id setter recomputes type.
			cd.id = cardId;
			cd.gameAction = gameAction;
			cd.isVerso = isVerso;
			cd.isAlpha = isAlpha;
			cd.isGrey = isGrey;

			return cd;
		}

		private void setType() 
		{
			// Example: 7 gives 6, 53 gives 12, 10 gives 9, 60 gives 19.
			if(cardId%10 == 0)
			{
				if(cardId >= 50)
				{
					cardType = 19;
				}
                else
                {
                    cardType = 9;
                }
			}
			else if(cardId >= 50)
			{
				cardType = (cardId - 1)%10 + 10;
			}
            else
            {
                cardType = (cardId - 1) % 10;
            }
 		}

	}
}
