/*
 * The next-page button of the ads loader.
 */
public class Button : Button2D
{
}
