/*
 * Payment states and kinds, stored on payment and purchase rows.
 */
namespace Lanvolio.Payments.Models.Enums;

public enum PaymentStatus { Pending, Success, Cancelled }

public enum PaymentType { WalletFunding, EventCentreBoostPurchase }
