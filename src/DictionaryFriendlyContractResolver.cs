/*
 * Makes Json.NET give IDictionary<,> and every type implementing it an array contract, so
 * dictionaries are written as arrays of key/value entries instead of objects; other types get the
 * camel-case contract.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DictionaryFriendlyContractResolver : CamelCasePropertyNamesContractResolver
{
    protected override JsonContract CreateContract(Type objectType)
    {
        if (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof (IDictionary<,>))
        {
            return CreateArrayContract(objectType);
        }

        var implementsIDictionary = objectType.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof (IDictionary<,>));

        return implementsIDictionary ? CreateArrayContract(objectType) : base.CreateContract(objectType);
    }
}
