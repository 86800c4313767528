/*
 * Groups card ids under a byte item id, with nested child groups.
 */
using System.Collections.Generic;
using System.Collections;
using garnotix.units;

namespace com.spring.paohuzi.domain
{
	public class CardList
	{
		public ArrayList cardIds;
		public byte ItemId;

		public List<CardList> cardLists = new List<CardList>();

	}
}
