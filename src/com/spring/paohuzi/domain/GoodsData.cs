namespace com.spring.paohuzi.domain
{
	/// <summary>
	/// One shop item (GetShop reply).
	/// </summary>
	public class GoodsData
	{
		public int id;
		public int price;
		public string functionText;
		public string priceText;
	}
}
