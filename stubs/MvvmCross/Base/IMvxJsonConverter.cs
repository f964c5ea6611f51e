// Stand-in for MvvmCross 6 (not served here): the JSON converter contract.
using System;

namespace MvvmCross.Base
{
    public interface IMvxJsonConverter
    {
        string SerializeObject(object toSerialise);
        T DeserializeObject<T>(string inputText);
        object DeserializeObject(Type type, string inputText);
    }
}
