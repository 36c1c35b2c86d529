/*
 * Callback types reporting success of posting a tweet and of request and access token calls.
 */
namespace Twitter
{
    public delegate void PostTweetCallback(bool success);
    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
}
