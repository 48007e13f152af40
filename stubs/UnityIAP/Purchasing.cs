// Stand-in for Unity IAP's types the game reads (Product, ProductMetadata, MiniJson): no store is
// reached; JsonDecode parses JSON into dictionaries, lists, strings, numbers and booleans.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(decimal localizedPrice) { this.localizedPrice = localizedPrice; }
        public decimal localizedPrice { get; }
    }
    public class Product
    {
        public Product(ProductMetadata metadata, string receipt) { this.metadata = metadata; this.receipt = receipt; }
        public ProductMetadata metadata { get; }
        public string receipt { get; }
    }
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            try { using var doc = JsonDocument.Parse(json); return Convert(doc.RootElement); }
            catch (JsonException) { return null; }
        }
        static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? l : (object)e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };
    }
}
