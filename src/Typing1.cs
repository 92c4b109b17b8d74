//The typing effect of the level selection's text holder
public class Typing1 : Typing
{
}
