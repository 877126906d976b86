/*
 * The plus button beside the hearts.
 */
public class HeartBar : Button2D
{
}
