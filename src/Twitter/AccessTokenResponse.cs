namespace Twitter
{
    /// <summary>
    /// Reply to an access-token call (see AccessTokenCallback). Nothing reads it.
    /// </summary>
    public class AccessTokenResponse
    {
    }
}
