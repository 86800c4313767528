/*
 * Twenty card kinds: S_One to S_Ten are 0 to 9, L_One to L_Ten are 10 to 19.
 */
namespace com.spring.paohuzi.domain
{
	public enum CardType{
		S_One,S_Two,S_Three,S_Four,S_Five,S_Six,S_Seven,S_Eight,S_Nine,S_Ten,
		L_One,L_Two,L_Three,L_Four,L_Five,L_Six,L_Seven,L_Eight,L_Nine,L_Ten
	}
}
