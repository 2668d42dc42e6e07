// Stands in for the Facebook SDK for Unity result types (Facebook.Unity): IResult, ILoginResult and
// IGraphResult as src/LoginScript.cs reads them.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }
}
