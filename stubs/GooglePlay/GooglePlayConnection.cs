// Stand-in for the Google Play games plug-in's connection: signs in the device's Google account.
public class GooglePlayConnectionResult
{
    public GooglePlayConnectionResult(object code)
    {
        this.code = code;
    }

    public object code { get; private set; }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    // stand-in-only: the Google account signed in on the device
    public GooglePlayerTemplate Account = new GooglePlayerTemplate("g1000", "Quavilix Player");

    public void connect()
    {
        GooglePlayManager.instance.player = Account;
        dispatch("connection_result_received", new GooglePlayConnectionResult("SUCCESS"));
        dispatch("player_connected");
    }
}
