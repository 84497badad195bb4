/*
 * Picks the concrete type for each JSON:API resource during deserialization. "folders" resources
 * are built as Folder and "items" resources as Item, while every other type falls back to the
 * requested object type. This lets a list typed as UrnEntity hold Folder and Item objects, which
 * the folder-contents mapping tells apart by type.
 */
using System;
using Autodesk.Gateway.Client.Entities.Generic;
using JsonApiSerializer.JsonConverters;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Entities.Marshal
{
    public class FolderContentsConverter : ResourceObjectConverter
    {
        protected override object CreateObject(Type objectType, string jsonapiType, JsonSerializer serializer)
        {
            switch (jsonapiType)
            {
                case "folders":
                    return base.CreateObject(typeof(Folder), jsonapiType, serializer);
                case "items":
                    return base.CreateObject(typeof(Item), jsonapiType, serializer);
                default:
                    return base.CreateObject(objectType, jsonapiType, serializer);
            }
        }
    }
}
