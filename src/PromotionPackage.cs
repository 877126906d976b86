/*
 * Sections of the client config that no script reads yet: promotion packages and video-ad settings. They
 * are kept as types so that a config holding them still loads.
 */
public class PromotionPackage
{
}

public class VideoAdControllerData
{
}
