/*
 * Eight input keys: directions numbered 0 to 3, buttons A to D numbered 4 to 7.
 */
namespace com.spring
{
    public enum PlayerKeyCode
    {
        Up=0,Down=1,Left=2,Right=3,
        A=4,B=5,C=6,D=7
    }
}
