using System;
using System.Collections.Generic;

public partial class DownloadPackage
{
    /// <summary>The names of the files the package downloads.</summary>
    public List<string> downloadNames = new List<string>();

    /// <summary>Run once all of the package's files are downloaded.</summary>
    public Action callback;
}
