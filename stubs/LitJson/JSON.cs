// Stand-in for SimpleJSON's JSON.Parse (reached as LitJson.JSON): Newtonsoft.Json reads the text, the tokens become JSONNode trees.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                return null;
            }
            JToken token;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)))
            {
                // decimals keep the number as written ("1.0" stays "1.0")
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                reader.DateParseHandling = DateParseHandling.None;
                token = JToken.ReadFrom(reader);
            }
            return FromToken(token);
        }

        private static JSONNode FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JSONNode obj = JSONNode.NewObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        obj[property.Name] = FromToken(property.Value);
                    }
                    return obj;
                case JTokenType.Array:
                    JSONNode array = JSONNode.NewArray();
                    foreach (JToken item in (JArray)token)
                    {
                        array.Add(FromToken(item));
                    }
                    return array;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return JSONNode.Leaf(System.Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture), true);
                case JTokenType.Boolean:
                    return JSONNode.Leaf((bool)((JValue)token).Value ? "true" : "false", false, true);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JSONNode(JSONNode.NodeKind.Null);
                default:
                    return JSONNode.Leaf(System.Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
