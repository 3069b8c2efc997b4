/*
 * Maps the order listing reply: a paging block and a list of entries, each wrapping one _Order
 * under an "Order" key. _Order holds the order's scalar fields and three child lists (products
 * sold, payments and invoices), each reduced here to an id. Count properties and ByIndex getters
 * let callers walk each list by position, for example calling GetOrderByIndex(i) for i from 0 to
 * TotalOrdersInPage - 1.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dalledex.TrayApiClient.v100.Models.Orders
{
    public class OrdersListagemGetResponse
    {
        [JsonProperty("paging")]
        public Paging Paging { get; set; }

        /// <summary>
        /// Counts only the entries on the current page, not any total in the paging block.
        /// </summary>
        public int TotalOrdersInPage
        {
            get
            {
                return Orders.Count;
            }
        }

        /// <summary>
        /// Unwraps the _Orders entry. An index outside 0 to TotalOrdersInPage - 1 throws
        /// ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public _Order GetOrderByIndex(int index)
        {
            return Orders[index].Order;
        }

        /// <summary>
        /// The list starts empty, so a reply without an Orders key still gives a count of 0.
        /// </summary>
        [JsonProperty("Orders")]
        public List<_Orders> Orders { get; set; } = new List<_Orders>();
    }

    /// <summary>
    /// This wrapper is needed because each element of the Orders array is an object whose Order key
    /// holds the actual order.
    /// </summary>
    public class _Orders
    {
        [JsonProperty("Order")]
        public _Order Order { get; set; }
    }

    public class _Order
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// date, shipment_date, discount_coupon, id_quotation and estimated_delivery_date each go
        /// through a named converter. The remaining value-type fields use Newtonsoft's default
        /// conversion.
        /// </summary>
        [JsonProperty("date"), JsonConverter(typeof(NullDateTimeConverter))]
        public DateTime Date { get; set; }

        [JsonProperty("customer_id")]
        public int CustomerId { get; set; }

        [JsonProperty("partial_total")]
        public decimal PartialTotal { get; set; }

        [JsonProperty("taxes")]
        public decimal Taxes { get; set; }

        [JsonProperty("discount")]
        public decimal Discount { get; set; }

        [JsonProperty("shipment_value")]
        public decimal ShipmentValue { get; set; }

        [JsonProperty("shipment_date"), JsonConverter(typeof(NullDateTimeConverter))]
        public DateTime ShipmentDate { get; set; }

        [JsonProperty("discount_coupon"), JsonConverter(typeof(NullDecimalConverter))]
        public decimal DiscountCoupon { get; set; }

        [JsonProperty("payment_method_rate")]
        public decimal PaymentMethodRate { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("total")]
        public decimal Total { get; set; }

        [JsonProperty("id_quotation"), JsonConverter(typeof(NullIntConverter))]
        public int IdQuotation { get; set; }

        [JsonProperty("estimated_delivery_date"), JsonConverter(typeof(NullDateTimeConverter))]
        public DateTime EstimatedDeliveryDate { get; set; }

        [JsonProperty("access_code")]
        public string AccessCode { get; set; }

        /// <summary>
        /// TotalProductsSold, TotalPayments and TotalOrderInvoices pair with their ByIndex getters,
        /// which throw ArgumentOutOfRangeException outside 0 to count - 1.
        /// </summary>
        public int TotalProductsSold
        {
            get
            {
                return ProductsSold.Count;
            }
        }

        public _ProductSold GetProductSoldByIndex(int index)
        {
            return ProductsSold[index];
        }

        public int TotalPayments
        {
            get
            {
                return Payment.Count;
            }
        }

        public _Payment GetPaymentSoldByIndex(int index)
        {
            return Payment[index];
        }

        public int TotalOrderInvoices
        {
            get
            {
                return OrderInvoice.Count;
            }
        }

        public _OrderInvoice GetOrderInvoiceByIndex(int index)
        {
            return OrderInvoice[index];
        }

        /// <summary>
        /// The three child lists start empty, so an order without one of these keys reports a count
        /// of 0 for it.
        /// </summary>
        [JsonProperty("ProductsSold")]
        public List<_ProductSold> ProductsSold { get; set; } = new List<_ProductSold>();

        [JsonProperty("Payment")]
        public List<_Payment> Payment { get; set; } = new List<_Payment>();


        [JsonProperty("OrderInvoice")]
        public List<_OrderInvoice> OrderInvoice { get; set; } = new List<_OrderInvoice>();
    }

    #region Subnodos de 'Order'

    public class _ProductSold
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    public class _Payment
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    public class _OrderInvoice
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }

    #endregion
}
