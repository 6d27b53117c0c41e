// Stand-in for the Google Play OBB Downloader plugin: the game only holds a downloader by this
// interface; no Play Store is on this machine.
public interface IGooglePlayObbDownloader
{
}
