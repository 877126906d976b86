/*
 * Shown when a level is lost; its parameter says whether moves ("Move") or time ("Time") ran out.
 */
public class FailConfirmPopup : BasePopup
{
}
