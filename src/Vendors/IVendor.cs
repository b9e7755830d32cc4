/*
 * Disposable vendor contract that exposes validity, a name, a system language and a relative save
 * folder path, plus a method to open the full app page.
 */
using System;
using UnityEngine;

namespace Vendors
{
    public interface IVendor : IDisposable
    {
        bool isValid { get; }
        VendorName name { get; }
        SystemLanguage language { get; }
        string relativeSaveFolderPath { get; }

        void OpenFullAppPage();
    }
}
