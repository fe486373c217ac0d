/*
 * Translates single flag bit values from layout, formatting, trigger, object and barcode bit masks
 * into readable text for diff output. Each method is an independent static lookup that switches on
 * the exact value passed, so it describes one bit at a time; a combined mask such as 3 or 0x30
 * matches no case and comes back as that method's "Outside checked range" text. Bits a method
 * lists without a description return an "UNDEFINED FLAG" message carrying the value, and no state
 * is shared between calls.
 */
using System;
using System.Linq;

namespace PelriTia {
  class DiffFlagMessages {
    /// <summary>
    /// Describes one bit of a layout object's flag mask, listing each single bit from 1 through
    /// 0x00080000 and from 0x10000000 through 0x800000000000. The {0} placeholder prints the value
    /// in decimal, so passing 0x40 yields "OBJECT UNDEFINED FLAG (64)".
    /// </summary>
    public static string flagMessageForLayoutObject(long flag) {
      switch (flag) {
        case 1:
          return "Object has conditional formatting";
        case 2:
          return "Locked on layout";
        case 4:
          return "Object has hide condition";
        // Bit 8 is listed but has no description, so it returns "OBJECT UNDEFINED FLAG (8)" rather
        // than the out-of-range text.
        case 8:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00000010:
          return "Marked for sliding up";
        case 0x00000020:
          return "Marked for sliding left";
        case 0x00000040:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00000080:
          return "Ghost Fields.  Not physically on the layout.";
        case 0x00000100:
          return "Evaluate hide condition in Find mode";
        case 0x00000200:
          return "Don't image when printing";
        case 0x00000400:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00000800:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00001000:
          return "Ghost field with suppressed display in table view (see 0x00000080)";
        case 0x00002000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00004000:
          return "Object has associated tooltip";
        case 0x00008000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00010000:
          return "Show \"hand over button\" cursor";
        case 0x00020000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00040000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x00080000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        // Bits 0x00100000 through 0x08000000 have no case, so a value in that gap, such as
        // 0x00100000, falls through to the default message instead of the plain undefined one.
        case 0x10000000:
          return "Don't anchor left";
        case 0x20000000:
          return "Don't anchor top";
        case 0x40000000:
          return "Anchor right";
        // The literal 0x80000000 does not fit in an int; as a label in a switch on long it stands
        // for 2147483648, so it matches the positive long value of bit 31.
        case 0x80000000:
          return "Anchor bottom";
        // From here the labels exceed 32 bits, which is why the parameter is a long; a value that
        // started as an int and was widened can never equal these cases.
        case 0x100000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x200000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x400000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x800000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x1000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x2000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x4000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x8000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x10000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x20000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x40000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x80000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x100000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x200000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x400000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        case 0x800000000000:
          return string.Format("OBJECT UNDEFINED FLAG ({0})", flag);
        // Catches zero, negative values, combined bits and any bit beyond the listed ones; 3 or
        // 0x1000000000000 both land here, e.g. "OBJECT UNDEFINED FLAG (Outside checked range
        // (3))".
        default:
          return string.Format("OBJECT UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a conditional-formatting item mask; only the five bits 1, 2, 4, 8 and
    /// 0x10 are known, and every other value, including 0 and combinations like 6, returns the
    /// CF_ITEM out-of-range text.
    /// </summary>
    public static string flagMessageForConditionalFormattingItem(long flag) {
      switch (flag) {
        case 1:
          return "Conditional Formatting Condition";
        case 2:
          return "Apply specified font color";
        case 4:
          return "Apply specified fill color";
        case 8:
          return "Apply specified font face";
        case 0x00000010:
          return "Apply specified font size";
        default:
          return string.Format("CF_ITEM UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a field object's mask, covering single bits 1 through 0x8000; 0x1000
    /// and 0x4000 are listed without a description and report "FIELDOBJ UNDEFINED FLAG" with the
    /// decimal value (4096 or 16384), while other values take the default.
    /// </summary>
    public static string flagMessageForFieldObj(long flag) {
      switch (flag) {
        case 1:
          return "Add \"Other\" item to control set fields";
        case 2:
          return "Automatically select all when entering field";
        case 4:
          return "Do not allow entry into field in Browse mode";
        case 8:
          return "Add \"Edit\" item to edit value list";
        case 0x00000010:
          return "Do not allow entry into field in Find mode";
        case 0x00000020:
          return "Exit field on TAB key";
        case 0x00000040:
          return "Exit field on RETURN key";
        case 0x00000080:
          return "Exit field on ENTER key";
        case 0x00000100:
          return "Include vertical scroll bar";
        case 0x00000200:
          return "Include horizontal scroll bar";
        case 0x00000400:
          return "Include drop-down/pop-up icon";
        case 0x00000800:
          return "Auto-complete using specified value list or field's values";
        case 0x00001000:
          return string.Format("FIELDOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00002000:
          return "Disable Visual Spell Checking";
        case 0x00004000:
          return string.Format("FIELDOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00008000:
          return "Disable for Quick Find";
        default:
          return string.Format("FIELDOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a button bar mask; only 1 and 2 have meanings, so a value of 3 (both
    /// bits set) returns the out-of-range message rather than two descriptions.
    /// </summary>
    public static string flagMessageForButtonBarObj(long flag) {
      switch (flag) {
        case 1:
          return "Vertical orientation";
        case 2:
          return "Use active segment calculation";
        default:
          return string.Format("BUTTONBAROBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a number format mask for bits 1 through 0x2000; 0x200 is the one listed
    /// bit without a meaning and yields "NUMFORMAT UNDEFINED FLAG (512)".
    /// </summary>
    public static string flagMessageForNumFormat(long flag) {
      switch (flag) {
        case 1:
          return "No formatting";
        case 2:
          return "Use separator";
        case 4:
          return "Use notation (% or $)";
        case 8:
          return "Use fix number of decimal digits";
        case 0x00000010:
          return "Use percent notation";
        case 0x00000020:
          return "Display as boolean";
        case 0x00000040:
          return "Use Kanji Man-Oku style";
        case 0x00000080:
          return "Use Kanji 10,100,1000,10000 style";
        case 0x00000100:
          return "Use general format";
        case 0x00000200:
          return string.Format("NUMFORMAT UNDEFINED FLAG ({0})", flag);
        case 0x00000400:
          return "Notation outside negative format";
        case 0x00000800:
          return "Leading currency symbol";
        case 0x00001000:
          return "Use given negative color";
        case 0x00002000:
          return "Blank if zero";
        default:
          return string.Format("NUMFORMAT UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a time format mask, bits 1 through 0x80; hours and minutes together (3)
    /// are not split here and return the default text, so each bit has to be passed on its own to
    /// get a description.
    /// </summary>
    public static string flagMessageForTimeFormat(long flag) {
      switch (flag) {
        case 1:
          return "Hours";
        case 2:
          return "Minutes";
        case 4:
          return "Seconds";
        case 8:
          return "As entered (leave unformatted)";
        case 0x00000010:
          return "Use 24h time";
        case 0x00000020:
          return "Prefix 24h time (instead of suffix)";
        case 0x00000040:
          return "Prefix 12h time (instead of suffix)";
        case 0x00000080:
          return "Use separator (otherwise uses Japanese style)";
        default:
          return string.Format("NUMFORMAT UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a portal object mask, bits 1 through 0x80, with bit 2 reported as
    /// undefined, giving "PORTALOBJ UNDEFINED FLAG (2)".
    /// </summary>
    public static string flagMessageForPortalObj(long flag)            {
      switch (flag) {
        case 1:
          return "Show scroll bar on portal";
        case 2:
          return string.Format("PORTALOBJ UNDEFINED FLAG ({0})", flag);
        case 4:
          return "Allow deletion of rows";
        case 8:
          return "Rows should be sorted (according to associated sort spec)";
        case 0x00000010:
          return "Retain scroll bar position after active exit";
        case 0x00000020:
          return "Increase row height when autosizing vertically rather than increasing number of rows";
        case 0x00000040:
          return "Right-to-left layout of portal elements";
        case 0x00000080:
          return "Rows should be filtered (according to associated filter calculation expr)";
        default:
          return string.Format("PORTALOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a popover button mask; bits 1 and 2 share their wording with
    /// flagMessageForButtonObj, and only the prefix of the default message differs between the two
    /// methods.
    /// </summary>
    public static string flagMessageForPopoverButtonObj(long flag) {
      switch (flag) {
        case 1:
          return "Label calculation is a string literal";
        case 2:
          return "Button has a label calculation";
        default:
          return string.Format("POPOVERBUTTONOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Same two bits as the popover button lookup, with the BUTTONOBJ prefix on the default text; a
    /// value of 3 returns that default.
    /// </summary>
    public static string flagMessageForButtonObj(long flag) {
      switch (flag) {
        case 1:
          return "Label calculation is a string literal";
        case 2:
          return "Button has a label calculation";
        default:
          return string.Format("BUTTONOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a trigger mask for browse, find and preview modes; bit 4 has no case,
    /// so 4 returns the default message just as 0 or 11 would.
    /// </summary>
    public static string flagMessageForTrigger(long flag) {
      switch (flag) {
        case 1:
          return "Trigger is enabled in browse mode";
        case 2:
          return "Trigger is enabled in find mode";
        case 8:
          return "Trigger is enabled in preview mode";
        default:
          return string.Format("LAYOUTOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of an external object mask; bits 1 to 8 and 0x8000 have meanings, and each
    /// single bit from 0x10 to 0x4000 is listed as undefined, so 0x100 gives "EXTERNALOBJ UNDEFINED
    /// FLAG (256)".
    /// </summary>
    public static string flagMessageForExternalObj(long flag) {
      switch (flag) {
        case 1:
          return "Object can be activated";
        case 2:
          return "Object can display content in Find mode";
        case 4:
          return "Object shows the progress of an operation";
        case 8:
          return "Object shows status messages";
        case 0x00000010:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000020:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000040:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000080:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000100:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000200:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000400:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00000800:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00001000:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00002000:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00004000:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG ({0})", flag);
        case 0x00008000:
          return "The user explicitly chose a custom calculation";
        default:
          return string.Format("EXTERNALOBJ UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of an extended attributes mask for sizing and alignment, bits 1 through
    /// 0x80; a combined value such as shrink to fit plus left align (9) falls to the default.
    /// </summary>
    public static string flagMessageForExtendedAttributes(long flag) {
      switch (flag) {
        case 1:
          return "Shrink to fit";
        case 2:
          return "Grow to fit";
        case 4:
          return "Maintain proportions";
        case 8:
          return "Left align";
        case 0x00000010:
          return "Top align";
        case 0x00000020:
          return "Right align";
        case 0x00000040:
          return "Colorize";
        case 0x00000080:
          return "Bottom align";
        default:
          return string.Format("EXTENDEDATTRIBUTES UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
    /// <summary>
    /// Describes one bit of a 32-bit barcode type mask, each bit from 1 through 0x00100000 naming
    /// one barcode symbology; larger bits, zero and combined masks return the BARCODE_BITMASK32
    /// default message.
    /// </summary>
    public static string flagMessageForBarcode_Bitmask32(long flag) {
      switch (flag) {
        case 1:
          return "Code 39";
        case 2:
          return "Code 93";
        case 4:
          return "Code 128";
        case 8:
          return "EAN-8";
        case 0x00000010:
          return "EAN-13";
        case 0x00000020:
          return "EAN/UPC Composite";
        case 0x00000040:
          return "GS1 2-Digit Add-On";
        case 0x00000080:
          return "GS1 5-Digit Add-On";
        case 0x00000100:
          return "GS1 DataBar Expanded";
        case 0x00000200:
          return "GS1 DataBar (RSS)";
        case 0x00000400:
          return "ITF-14";
        case 0x00000800:
          return "ISBN-10 (from EAN-13)";
        case 0x00001000:
          return "ISBN-13 (from EAN-13)";
        case 0x00002000:
          return "QR Code";
        case 0x00004000:
          return "UPC-A";
        case 0x00008000:
          return "UPC-E";
        case 0x00010000:
          return "Codabar";
        case 0x00020000:
          return "PDF417";
        case 0x00040000:
          return "ITF-14";
        case 0x00080000:
          return "Aztec";
        case 0x00100000:
          return "Data Matrix";
        default:
          return string.Format("BARCODE_BITMASK32 UNDEFINED FLAG (Outside checked range ({0}))", flag);
      }
    }
  }
}
