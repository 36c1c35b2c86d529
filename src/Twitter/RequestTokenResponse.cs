namespace Twitter
{
    /// <summary>
    /// Reply to a request-token call (see RequestTokenCallback). Nothing reads it.
    /// </summary>
    public class RequestTokenResponse
    {
    }
}
