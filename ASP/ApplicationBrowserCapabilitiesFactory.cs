/*
 * Classifies a request's browser by running a tree of regular-expression tests against the
 * user-agent text stored under the empty key of an HttpBrowserCapabilities object, and writes
 * capability values and control-adapter mappings into that object as each test matches.
 * DefaultProcessBrowsers tries three root tests in turn and stops at the first match. Each
 * matching test records its browser id with AddBrowser and then runs its child tests: some run
 * unconditionally as flags, others form a chain where the first true result skips the rest. All
 * tests share one Capabilities dictionary, so deeper tests overwrite values their parents wrote.
 * Several children read values that only their parent has written, such as majorversion, letters,
 * version or appleWebTechnologyVersion, and this fixes the call order. PopulateBrowserElements
 * describes the same tree of ids with parents and depths, and PopulateMatchedHeaders registers the
 * header the tests read.
 */
namespace ASP {
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Web;
    using System.Web.Caching;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Configuration;

    /// <summary>
    /// Subclass of the platform's BrowserCapabilitiesFactory. The three overrides are its only
    /// entry points; every private method is a step reached from DefaultProcessBrowsers.
    /// </summary>
    public class ApplicationBrowserCapabilitiesFactory : System.Web.Configuration.BrowserCapabilitiesFactory {
        
        /// <summary>
        /// When ignoreApplicationBrowsers is true nothing is written. Otherwise the root tests run
        /// in a fixed order and the first one that returns true ends the search, so at most one
        /// root branch changes browserCaps. If none matches, browserCaps is left as the caller
        /// passed it.
        /// </summary>
        protected override void DefaultProcessBrowsers(bool ignoreApplicationBrowsers, System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            if ((ignoreApplicationBrowsers == true)) {
                return;
            }
            // GenericDownlevel is tried first, but its pattern is anchored at both ends and
            // matches only that literal text, so it never takes a Mozilla or Opera text.
            if ((this.GenericdownlevelProcess(headers, browserCaps) == true)) {
                return;
            }
            // Mozilla runs before Opera, but MozillaProcess returns false for any text containing
            // Opera. A text such as 'Mozilla/4.0 (compatible; MSIE 5.0; Windows 98) Opera 6.0
            // [en]' passes the Mozilla test, is then rejected, and falls through to OperaProcess.
            if ((this.MozillaProcess(headers, browserCaps) == true)) {
                return;
            }
            if ((this.OperaProcess(headers, browserCaps) == true)) {
                return;
            }
        }
        
        /// <summary>
        /// Matches only when the whole user-agent text equals Generic Downlevel. Any other text,
        /// including one with extra spaces, returns false and writes nothing.
        /// </summary>
        private bool GenericdownlevelProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            // The value under the empty key is the user-agent text that every test here matches
            // against; PopulateMatchedHeaders registers the same key.
            string type = browserCaps[String.Empty];
            bool isMatch;
            // Each test builds its own RegexWorker bound to browserCaps. The values read back from
            // it with ${name} come from the named groups of the patterns it has matched.
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^Generic Downlevel$");
            if ((isMatch == false)) {
                return false;
            }
            caps["cookies"] = "false";
            caps["ecmascriptversion"] = "1.0";
            caps["tables"] = "true";
            caps["type"] = "Downlevel";
            // Maps the Menu control, keyed by its assembly-qualified type name, to MenuAdapter for
            // requests classified as GenericDownlevel.
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            // The id must match a key in PopulateBrowserElements so that it has a parent and a
            // depth there.
            browserCaps.AddBrowser("GenericDownlevel");
            return true;
        }
        
        /// <summary>
        /// Root test for any text containing Mozilla. It writes desktop defaults, runs the beta and
        /// gold flag tests unconditionally, then tries PowerBrowser, Gecko, Netscape3 and Netscape4
        /// in that order, stopping at the first match. It returns true even when none of those
        /// children matches, and in that case the Opera root is never tried.
        /// </summary>
        private bool MozillaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Mozilla");
            if ((isMatch == false)) {
                return false;
            }
            type = browserCaps[String.Empty];
            // A text containing MME or Opera returns false before any capability is written, so
            // Opera texts that begin with Mozilla still reach OperaProcess with browserCaps
            // untouched.
            isMatch = rw.ProcessRegex(type, "MME|Opera");
            if ((isMatch == true)) {
                return false;
            }
            // Captures the version from the Mozilla/ token. Mozilla/4.78 gives version 4.78, major
            // 4 and minor .78, so the minor part keeps its dot. Mozilla/4.0b2 gives version 4.0b2,
            // major 4 and minor .0, because trailing letters stay only in version.
            rw.ProcessRegex(browserCaps[String.Empty], "Mozilla/(?\'version\'(?\'major\'\\d+)(?\'minor\'\\.\\d+)\\w*)");
            // Takes the first space followed by digits, x and digits as the screen size: '
            // 800x600' gives width 800 and height 600. Both digit runs may be empty, so a space
            // followed by x alone also matches and yields empty strings.
            rw.ProcessRegex(browserCaps[String.Empty], " (?\'screenWidth\'\\d*)x(?\'screenHeight\'\\d*)");
            caps["browser"] = "Mozilla";
            caps["cookies"] = "false";
            // These are fixed desktop defaults. Later tests such as GeckoProcess and
            // MozillarvProcess overwrite some of them, for example maximumRenderedPageSize and
            // screenBitDepth.
            caps["defaultScreenCharactersHeight"] = "40";
            caps["defaultScreenCharactersWidth"] = "80";
            caps["defaultScreenPixelsHeight"] = "480";
            caps["defaultScreenPixelsWidth"] = "640";
            caps["inputType"] = "keyboard";
            caps["isColor"] = "true";
            caps["isMobileDevice"] = "false";
            // majorversion and minorversion hold the captured text, for example 4 and .78, not
            // numbers. Child tests overwrite them, and Mozillav14plusProcess matches them as
            // strings.
            caps["majorversion"] = rw["${major}"];
            caps["maximumRenderedPageSize"] = "300000";
            caps["minorversion"] = rw["${minor}"];
            caps["screenBitDepth"] = "8";
            caps["screenPixelsHeight"] = rw["${screenHeight}"];
            caps["screenPixelsWidth"] = rw["${screenWidth}"];
            caps["supportsBold"] = "true";
            caps["supportsCss"] = "true";
            caps["supportsDivNoWrap"] = "true";
            caps["supportsFontName"] = "true";
            caps["supportsFontSize"] = "true";
            caps["supportsImageSubmit"] = "true";
            caps["supportsItalic"] = "true";
            caps["type"] = "Mozilla";
            caps["version"] = rw["${version}"];
            // AddBrowser runs before any child test, so Mozilla is recorded ahead of any child id.
            browserCaps.AddBrowser("Mozilla");
            // The beta and gold tests are independent flags. Their results are ignored, and
            // either, both or neither may set a capability.
            this.MozillabetaProcess(headers, browserCaps);
            this.MozillagoldProcess(headers, browserCaps);
            // Short-circuit evaluation makes this a first-match chain: Gecko runs only if
            // PowerBrowser failed, Netscape3 only if Gecko also failed, and Netscape4 only when
            // all three returned false. A Mozilla/4 text that contains Gecko is therefore
            // classified under Gecko and never reaches Netscape4.
            if ((((this.PowerbrowserProcess(headers, browserCaps) == false) 
                        && (this.GeckoProcess(headers, browserCaps) == false)) 
                        && (this.Netscape3Process(headers, browserCaps) == false))) {
                this.Netscape4Process(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// Sets beta when b follows a digits-dot-digits version directly, as in Mozilla/4.0b2;
        /// Mozilla/4.0 b2, with a space, does not match. Only beta is written, and no browser id is
        /// added.
        /// </summary>
        private bool MozillabetaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Mozilla/\\d+\\.\\d+b");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            return true;
        }
        
        /// <summary>
        /// Sets gold when Gold follows the version with only letters, digits or underscores in
        /// between, as in Mozilla/3.04Gold or Mozilla/3.04SGold. A space before Gold stops the
        /// match. No browser id is added.
        /// </summary>
        private bool MozillagoldProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Mozilla/\\d+\\.\\d+\\w*Gold");
            if ((isMatch == false)) {
                return false;
            }
            caps["gold"] = "true";
            return true;
        }
        
        /// <summary>
        /// Matches only texts that begin with this exact prefix; the escaped parentheses and dots
        /// match literally. On a match the version values are fixed literals (1, .5, 1.5) rather
        /// than captures, and they overwrite the values MozillaProcess captured.
        /// </summary>
        private bool PowerbrowserProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^Mozilla/2\\.01 \\(Compatible\\) Oracle\\(tm\\) PowerBrowser\\(tm\\)/1\\.0a");
            if ((isMatch == false)) {
                return false;
            }
            caps["browser"] = "PowerBrowser";
            caps["cookies"] = "true";
            caps["ecmascriptversion"] = "1.0";
            caps["frames"] = "true";
            caps["javaapplets"] = "true";
            caps["javascript"] = "true";
            caps["majorversion"] = "1";
            caps["minorversion"] = ".5";
            caps["platform"] = "Win95";
            caps["tables"] = "true";
            caps["vbscript"] = "true";
            caps["version"] = "1.5";
            caps["type"] = "PowerBrowser1";
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            browserCaps.AddBrowser("PowerBrowser");
            return true;
        }
        
        /// <summary>
        /// Matches any text that contains Gecko anywhere, so WebKit texts that also contain Gecko
        /// land here too; this is the only route to SafariProcess. It overwrites several Mozilla
        /// defaults, for example maximumRenderedPageSize goes from 300000 to 20000 and
        /// screenBitDepth from 8 to 32.
        /// </summary>
        private bool GeckoProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Gecko");
            if ((isMatch == false)) {
                return false;
            }
            caps["browser"] = "Mozilla";
            caps["cookies"] = "true";
            caps["ecmascriptversion"] = "0.0";
            caps["frames"] = "true";
            caps["isColor"] = "true";
            caps["javaapplets"] = "true";
            caps["javascript"] = "true";
            caps["maximumRenderedPageSize"] = "20000";
            caps["preferredImageMime"] = "image/jpeg";
            caps["screenBitDepth"] = "32";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsFileUpload"] = "true";
            caps["tables"] = "true";
            caps["type"] = "desktop";
            caps["version"] = rw["${version}"];
            browserCaps.AddBrowser("Gecko");
            // First-match chain. MozillaRV is tried first but rejects texts containing Netscape,
            // so those reach Netscape5Process unless they also contain AppleWebKit, in which case
            // Safari takes them.
            if (((this.MozillarvProcess(headers, browserCaps) == false) 
                        && (this.SafariProcess(headers, browserCaps) == false))) {
                this.Netscape5Process(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// Requires an rv: token and no Netscape anywhere. From rv:1.7.5 it captures version 1.7.5,
        /// major 1 and minor .7.5, because the minor group takes a dot followed by any further dots
        /// and digits. type becomes Mozilla followed by the major part, for example Mozilla1.
        /// </summary>
        private bool MozillarvProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "rv\\:(?\'version\'(?\'major\'\\d+)(?\'minor\'\\.[.\\d]*))");
            if ((isMatch == false)) {
                return false;
            }
            // The Netscape check runs after the rv match but before any capability is written, so
            // returning false here leaves caps exactly as GeckoProcess set them.
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "Netscape");
            if ((isMatch == true)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.4";
            caps["majorversion"] = rw["${major}"];
            caps["maximumRenderedPageSize"] = "300000";
            caps["minorversion"] = rw["${minor}"];
            caps["preferredImageMime"] = "image/gif";
            caps["supportsCallback"] = "true";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsMaintainScrollPositionOnPostback"] = "true";
            caps["tagwriter"] = "System.Web.UI.HtmlTextWriter";
            caps["type"] = rw["Mozilla${major}"];
            caps["version"] = rw["${version}"];
            caps["w3cdomversion"] = "1.0";
            browserCaps.AddBrowser("MozillaRV");
            // Mozillav14plusProcess reads the majorversion and minorversion written just above, so
            // it must run after them, and its result is ignored. Firefox is tried only when
            // Firebird did not match.
            this.Mozillav14plusProcess(headers, browserCaps);
            if ((this.MozillafirebirdProcess(headers, browserCaps) == false)) {
                this.MozillafirefoxProcess(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// Adds richer capabilities when the major part is exactly 1 and the minor part starts with
        /// a dot and a digit from 4 to 9. Major 1 with minor .7.5 passes both checks. Minor .3
        /// fails the second check, and major 2 fails the first. No browser id is added.
        /// </summary>
        private bool Mozillav14plusProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            // The input is the majorversion capability, not the user-agent text.
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^1$");
            if ((isMatch == false)) {
                return false;
            }
            type = ((string)(caps["minorversion"]));
            isMatch = rw.ProcessRegex(type, "^\\.[4-9]");
            if ((isMatch == false)) {
                return false;
            }
            caps["backgroundsounds"] = "true";
            caps["css1"] = "true";
            caps["css2"] = "true";
            caps["javaapplets"] = "true";
            caps["maximumRenderedPageSize"] = "2000000";
            caps["preferredImageMime"] = "image/jpeg";
            caps["screenBitDepth"] = "32";
            caps["supportsMultilineTextBoxDisplay"] = "true";
            caps["type"] = rw["Mozilla${version}"];
            caps["xml"] = "true";
            return true;
        }
        
        /// <summary>
        /// Needs Gecko/, digits, exactly one space, then Firebird/ and a version. A text ending in
        /// Firebird/0.6.1 gives version 0.6.1, major 0, minor .6.1 and type Firebird0.6.1. These
        /// overwrite the rv-based values from MozillarvProcess.
        /// </summary>
        private bool MozillafirebirdProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Gecko\\/\\d+ Firebird\\/(?\'version\'(?\'major\'\\d+)(?\'minor\'\\.[.\\d]*))");
            if ((isMatch == false)) {
                return false;
            }
            caps["browser"] = "Firebird";
            caps["majorversion"] = rw["${major}"];
            caps["minorversion"] = rw["${minor}"];
            caps["version"] = rw["${version}"];
            caps["type"] = rw["Firebird${version}"];
            browserCaps.AddBrowser("MozillaFirebird");
            return true;
        }
        
        /// <summary>
        /// Same shape as the Firebird test. Firefox/1.0.7 gives version 1.0.7, major 1, minor .0.7
        /// and type Firefox1.0.7. These overwrite majorversion and minorversion after
        /// Mozillav14plusProcess has run, so that test saw the rv values, not these.
        /// </summary>
        private bool MozillafirefoxProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Gecko\\/\\d+ Firefox\\/(?\'version\'(?\'major\'\\d+)(?\'minor\'\\.[.\\d]*))");
            if ((isMatch == false)) {
                return false;
            }
            caps["browser"] = "Firefox";
            caps["majorversion"] = rw["${major}"];
            caps["minorversion"] = rw["${minor}"];
            caps["version"] = rw["${version}"];
            caps["type"] = rw["Firefox${version}"];
            browserCaps.AddBrowser("MozillaFirefox");
            return true;
        }
        
        /// <summary>
        /// Captures only the digits after AppleWebKit/ up to the first non-digit, so
        /// AppleWebKit/125.5 stores 125 as appleWebTechnologyVersion. All three Safari children
        /// read that value. After writing desktop values and the Menu adapter, it tries Safari60,
        /// Safari85 and Safari1plus in that order, and the first match wins.
        /// </summary>
        private bool SafariProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "AppleWebKit/(?\'webversion\'\\d+)");
            if ((isMatch == false)) {
                return false;
            }
            caps["appleWebTechnologyVersion"] = rw["${webversion}"];
            caps["backgroundsounds"] = "true";
            caps["browser"] = "AppleMAC-Safari";
            caps["css1"] = "true";
            caps["css2"] = "true";
            caps["ecmascriptversion"] = "0.0";
            caps["futureBrowser"] = "Apple Safari";
            caps["screenBitDepth"] = "24";
            caps["tables"] = "true";
            caps["tagwriter"] = "System.Web.UI.HtmlTextWriter";
            caps["type"] = "Desktop";
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            browserCaps.AddBrowser("Safari");
            if (((this.Safari60Process(headers, browserCaps) == false) 
                        && (this.Safari85Process(headers, browserCaps) == false))) {
                this.Safari1plusProcess(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// The pattern is not anchored, so it matches wherever 60 appears in the stored digits: 60
        /// matches and 125 does not. Only ecmascriptversion changes.
        /// </summary>
        private bool Safari60Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["appleWebTechnologyVersion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "60");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.0";
            browserCaps.AddBrowser("Safari60");
            return true;
        }
        
        /// <summary>
        /// Runs only when the Safari60 test failed, and uses the same unanchored test for 85, so
        /// the value 85 lands here.
        /// </summary>
        private bool Safari85Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["appleWebTechnologyVersion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "85");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.4";
            browserCaps.AddBrowser("Safari85");
            return true;
        }
        
        /// <summary>
        /// Reached only when neither 60 nor 85 appears. It needs three digits in a row, so 125 or
        /// 312 match. A two-digit value such as 48 matches none of the three children, and the
        /// request keeps only the Safari values.
        /// </summary>
        private bool Safari1plusProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["appleWebTechnologyVersion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "\\d\\d\\d");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.4";
            caps["w3cdomversion"] = "1.0";
            caps["supportsCallback"] = "true";
            browserCaps.AddBrowser("Safari1Plus");
            return true;
        }
        
        /// <summary>
        /// Matches texts that start with Mozilla/3 and contain none of Opera, AvantGo or MSIE. Each
        /// exclusion returns false before anything is written. A Mozilla/3 text with MSIE therefore
        /// falls through to Netscape4Process, fails its ^Mozilla/4 test, and keeps only the Mozilla
        /// defaults.
        /// </summary>
        private bool Netscape3Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^Mozilla/3");
            if ((isMatch == false)) {
                return false;
            }
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "Opera");
            if ((isMatch == true)) {
                return false;
            }
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "AvantGo");
            if ((isMatch == true)) {
                return false;
            }
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "MSIE");
            if ((isMatch == true)) {
                return false;
            }
            caps["browser"] = "Netscape";
            caps["cookies"] = "true";
            caps["css1"] = "true";
            caps["ecmascriptversion"] = "1.1";
            caps["frames"] = "true";
            caps["isColor"] = "true";
            caps["javaapplets"] = "true";
            caps["javascript"] = "true";
            caps["screenBitDepth"] = "8";
            caps["supportsCss"] = "false";
            caps["supportsFileUpload"] = "true";
            caps["supportsMultilineTextBoxDisplay"] = "true";
            caps["tables"] = "true";
            caps["type"] = "Netscape3";
            // Same Menu-to-MenuAdapter mapping as the other Mozilla-family branches that set it.
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            browserCaps.AddBrowser("Netscape3");
            return true;
        }
        
        /// <summary>
        /// Last link of the chain in MozillaProcess, reached only when PowerBrowser, Gecko and
        /// Netscape3 all failed. It requires a leading Mozilla/4 with no Opera or MSIE. It writes
        /// the same values as Netscape3Process except ecmascriptversion 1.3 and type Netscape4.
        /// </summary>
        private bool Netscape4Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^Mozilla/4");
            if ((isMatch == false)) {
                return false;
            }
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "Opera");
            if ((isMatch == true)) {
                return false;
            }
            type = browserCaps[String.Empty];
            isMatch = rw.ProcessRegex(type, "MSIE");
            if ((isMatch == true)) {
                return false;
            }
            caps["browser"] = "Netscape";
            caps["cookies"] = "true";
            caps["css1"] = "true";
            caps["ecmascriptversion"] = "1.3";
            caps["frames"] = "true";
            caps["isColor"] = "true";
            caps["javaapplets"] = "true";
            caps["javascript"] = "true";
            caps["screenBitDepth"] = "8";
            caps["supportsCss"] = "false";
            caps["supportsFileUpload"] = "true";
            caps["supportsMultilineTextBoxDisplay"] = "true";
            caps["tables"] = "true";
            caps["type"] = "Netscape4";
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            browserCaps.AddBrowser("Netscape4");
            return true;
        }
        
        /// <summary>
        /// Matches Mozilla/5.0, one parenthesized block, an optional Gecko/ token of digits and
        /// hyphens, then Netscape with an optional digit and a slash. Netscape/7.1 gives version
        /// 7.1, major 7, minor .1, empty letters and type Netscape7. Netscape6/6.2b1 gives major 6,
        /// minor .2 and letters b1. Any other text between the block and Netscape makes it fail.
        /// </summary>
        private bool Netscape5Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^Mozilla/5\\.0 \\([^)]*\\) (Gecko/[-\\d]+ )?Netscape\\d?/(?\'version\'(?\'major\'\\d+)(?\'minor\'\\.\\d+)(?\'letters\'\\w*))");
            if ((isMatch == false)) {
                return false;
            }
            caps["browser"] = "Netscape";
            caps["cookies"] = "true";
            caps["css1"] = "true";
            caps["css2"] = "true";
            caps["ecmascriptversion"] = "1.5";
            caps["frames"] = "true";
            caps["isColor"] = "true";
            caps["javaapplets"] = "true";
            caps["javascript"] = "true";
            // letters keeps the word characters after the minor part. Both beta children test it,
            // so it must be written before they run.
            caps["letters"] = rw["${letters}"];
            caps["majorversion"] = rw["${major}"];
            caps["maximumRenderedPageSize"] = "300000";
            caps["minorversion"] = rw["${minor}"];
            caps["preferredImageMime"] = "image/gif";
            caps["screenBitDepth"] = "8";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsMultilineTextBoxDisplay"] = "true";
            caps["supportsVCard"] = "true";
            caps["tables"] = "true";
            caps["type"] = rw["Netscape${major}"];
            caps["version"] = rw["${version}"];
            caps["w3cdomversion"] = "1.0";
            caps["xml"] = "true";
            browserCaps.AddBrowser("Netscape5");
            // The two beta tests are alternatives. Netscape6to9Beta is reached only through
            // Netscape6to9, and NetscapeBeta only for versions that test rejects, so at most one
            // beta id is added.
            if ((this.Netscape6to9Process(headers, browserCaps) == false)) {
                this.NetscapebetaProcess(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// Reads the version capability written by Netscape5Process. The unanchored pattern looks
        /// for a digit from 6 to 9 followed by a dot anywhere in it: 7.1 and 6.2b1 match, 4.7 does
        /// not.
        /// </summary>
        private bool Netscape6to9Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["version"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "[6-9]\\.");
            if ((isMatch == false)) {
                return false;
            }
            caps["tagwriter"] = "System.Web.UI.HtmlTextWriter";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsXmlHttp"] = "true";
            caps["supportsCallback"] = "true";
            caps["supportsMaintainScrollPositionOnPostback"] = "true";
            browserCaps.AddBrowser("Netscape6to9");
            // The beta check's result is ignored, and NetscapebetaProcess does not run in this
            // branch.
            this.Netscape6to9betaProcess(headers, browserCaps);
            return true;
        }
        
        /// <summary>
        /// Matches when letters starts with b, for example b1 from 6.2b1. Empty letters fail and
        /// nothing is written.
        /// </summary>
        private bool Netscape6to9betaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["letters"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^b");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            browserCaps.AddBrowser("Netscape6to9Beta");
            return true;
        }
        
        /// <summary>
        /// Uses the same letters test as Netscape6to9betaProcess, but is reached only for Netscape5
        /// versions outside 6 to 9. It records NetscapeBeta under Netscape5 instead of under
        /// Netscape6to9.
        /// </summary>
        private bool NetscapebetaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["letters"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^b");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            browserCaps.AddBrowser("NetscapeBeta");
            return true;
        }
        
        /// <summary>
        /// Root test for Opera texts, including those that begin with Mozilla/ and that
        /// MozillaProcess turned away. It captures from the first Opera followed by a space or
        /// slash. Opera 6.05 gives version 6.05, major 6, minor .05, empty letters and type Opera6.
        /// Opera/7.0b1 gives major 7, minor .0 and letters b1.
        /// </summary>
        private bool OperaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Opera[ /](?\'version\'(?\'major\'\\d+)(?\'minor\'\\.\\d+)(?\'letters\'\\w*))");
            if ((isMatch == false)) {
                return false;
            }
            // Same screen-size capture as in MozillaProcess, with the same rule that the digit
            // runs may be empty.
            rw.ProcessRegex(browserCaps[String.Empty], " (?\'screenWidth\'\\d*)x(?\'screenHeight\'\\d*)");
            caps["browser"] = "Opera";
            caps["cookies"] = "true";
            caps["css1"] = "true";
            caps["css2"] = "true";
            caps["defaultScreenCharactersHeight"] = "40";
            caps["defaultScreenCharactersWidth"] = "80";
            caps["defaultScreenPixelsHeight"] = "480";
            caps["defaultScreenPixelsWidth"] = "640";
            caps["ecmascriptversion"] = "1.1";
            caps["frames"] = "true";
            caps["javascript"] = "true";
            caps["letters"] = rw["${letters}"];
            caps["inputType"] = "keyboard";
            caps["isColor"] = "true";
            caps["isMobileDevice"] = "false";
            caps["majorversion"] = rw["${major}"];
            caps["maximumRenderedPageSize"] = "300000";
            caps["minorversion"] = rw["${minor}"];
            caps["screenBitDepth"] = "8";
            caps["screenPixelsHeight"] = rw["${screenHeight}"];
            caps["screenPixelsWidth"] = rw["${screenWidth}"];
            caps["supportsBold"] = "true";
            caps["supportsCss"] = "true";
            caps["supportsDivNoWrap"] = "true";
            caps["supportsFontName"] = "true";
            caps["supportsFontSize"] = "true";
            caps["supportsImageSubmit"] = "true";
            caps["supportsItalic"] = "true";
            caps["tables"] = "true";
            caps["tagwriter"] = "System.Web.UI.HtmlTextWriter";
            caps["type"] = rw["Opera${major}"];
            caps["version"] = rw["${version}"];
            // Every Opera version gets these three adapter entries here; Opera6to9Process later
            // replaces all of them for majors 6 to 9.
            browserCaps.Adapters["System.Web.UI.WebControls.CheckBox, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.HideDisabledControlAdapter";
            browserCaps.Adapters["System.Web.UI.WebControls.RadioButton, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.HideDisabledControlAdapter";
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "System.Web.UI.WebControls.Adapters.MenuAdapter";
            browserCaps.AddBrowser("Opera");
            // The mobile test is an independent flag, and its result is ignored. After it comes a
            // first-match chain: beta 1 to 3, then 4, then 5 to 9. The Psion EPOC pattern is tried
            // only when all three fail.
            this.OperamobileProcess(headers, browserCaps);
            if ((((this.Opera1to3betaProcess(headers, browserCaps) == false) 
                        && (this.Opera4Process(headers, browserCaps) == false)) 
                        && (this.Opera5to9Process(headers, browserCaps) == false))) {
                this.OperapsionProcess(headers, browserCaps);
            }
            return true;
        }
        
        /// <summary>
        /// Flags as mobile a text in which Linux and a space are followed by a non-space run that
        /// has at least one character before embedix. Only isMobileDevice changes, and no browser
        /// id is added.
        /// </summary>
        private bool OperamobileProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Linux \\S+embedix");
            if ((isMatch == false)) {
                return false;
            }
            caps["isMobileDevice"] = "true";
            return true;
        }
        
        /// <summary>
        /// Needs letters starting with b and a majorversion containing a digit from 1 to 3. The
        /// digit test is unanchored, so it checks for any such digit, not the whole value. A
        /// non-beta Opera 3 fails the first check and continues down the chain.
        /// </summary>
        private bool Opera1to3betaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["letters"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^b");
            if ((isMatch == false)) {
                return false;
            }
            type = ((string)(caps["majorversion"]));
            isMatch = rw.ProcessRegex(type, "[1-3]");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            browserCaps.AddBrowser("Opera1to3beta");
            return true;
        }
        
        /// <summary>
        /// Matches when majorversion contains a 4. The beta test it then calls only adds a flag and
        /// an id, and its result is ignored.
        /// </summary>
        private bool Opera4Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "4");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.3";
            caps["supportsFileUpload"] = "true";
            caps["xml"] = "true";
            browserCaps.AddBrowser("Opera4");
            this.Opera4betaProcess(headers, browserCaps);
            return true;
        }
        
        /// <summary>
        /// Matches letters starting with b, for example b2 from Opera/4.0b2, and records Opera4beta
        /// under Opera4.
        /// </summary>
        private bool Opera4betaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["letters"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^b");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            browserCaps.AddBrowser("Opera4beta");
            return true;
        }
        
        /// <summary>
        /// Matches when majorversion contains any digit from 5 to 9. It writes handheld-leaning
        /// values such as virtualKeyboard input and a 7000 maximum page size. It then always runs
        /// the beta flag test and Opera6to9Process, which overwrites many of these for 6 to 9.
        /// Opera 5 keeps 7000, while Opera 7 ends with 2000000.
        /// </summary>
        private bool Opera5to9Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "[5-9]");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.3";
            caps["inputType"] = "virtualKeyboard";
            caps["isColor"] = "true";
            caps["maximumRenderedPageSize"] = "7000";
            caps["preferredImageMime"] = "image/jpeg";
            caps["screenBitDepth"] = "24";
            caps["supportsFileUpload"] = "true";
            caps["supportsFontName"] = "false";
            caps["supportsItalic"] = "false";
            caps["w3cdomversion"] = "1.0";
            caps["xml"] = "true";
            browserCaps.AddBrowser("Opera5to9");
            this.Opera5to9betaProcess(headers, browserCaps);
            this.Opera6to9Process(headers, browserCaps);
            return true;
        }
        
        /// <summary>
        /// For majorversion digits 6 to 9 it restores desktop values: inputType back to keyboard,
        /// fonts and italics back to true, screenBitDepth 32. xml goes from true to false. The
        /// mobile-browser test then runs before Opera7to9Process, and because the 7-to-9 steps
        /// touch neither input type nor page size, mobile values set here survive them.
        /// </summary>
        private bool Opera6to9Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "[6-9]");
            if ((isMatch == false)) {
                return false;
            }
            caps["backgroundsounds"] = "true";
            caps["css1"] = "true";
            caps["css2"] = "true";
            caps["inputType"] = "keyboard";
            caps["javaapplets"] = "true";
            caps["maximumRenderedPageSize"] = "2000000";
            caps["preferredImageMime"] = "image/jpeg";
            caps["screenBitDepth"] = "32";
            caps["supportsFontName"] = "true";
            caps["supportsItalic"] = "true";
            caps["supportsMultilineTextBoxDisplay"] = "true";
            caps["xml"] = "false";
            // These empty strings replace the HideDisabledControlAdapter and MenuAdapter entries
            // that OperaProcess wrote, so they must run after it; the call chain ensures that.
            browserCaps.Adapters["System.Web.UI.WebControls.CheckBox, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "";
            browserCaps.Adapters["System.Web.UI.WebControls.RadioButton, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "";
            browserCaps.Adapters["System.Web.UI.WebControls.TextBox, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "";
            browserCaps.Adapters["System.Web.UI.WebControls.Menu, System.Web, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"] = "";
            browserCaps.HtmlTextWriter = "";
            browserCaps.AddBrowser("Opera6to9");
            // The mobile check runs first, and its result does not decide whether Opera7to9Process
            // runs.
            this.OperamobilebrowserProcess(headers, browserCaps);
            this.Opera7to9Process(headers, browserCaps);
            return true;
        }
        
        /// <summary>
        /// For majorversion digits 7 to 9 it adds ecmascriptversion 1.4 and scroll-position
        /// support, then tries 8 to 9. For major 7 the chain stops here because the 8-to-9 test
        /// fails.
        /// </summary>
        private bool Opera7to9Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "[7-9]");
            if ((isMatch == false)) {
                return false;
            }
            caps["ecmascriptversion"] = "1.4";
            caps["supportsMaintainScrollPositionOnPostback"] = "true";
            browserCaps.AddBrowser("Opera7to9");
            this.Opera8to9Process(headers, browserCaps);
            return true;
        }
        
        /// <summary>
        /// For major 8 or 9 it adds callback support on top of the 7-to-9 values. Opera8to9 is the
        /// deepest Opera id, at depth 5.
        /// </summary>
        private bool Opera8to9Process(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["majorversion"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "[8-9]");
            if ((isMatch == false)) {
                return false;
            }
            caps["supportsCallback"] = "true";
            browserCaps.AddBrowser("Opera8to9");
            return true;
        }
        
        /// <summary>
        /// Matches a semicolon, a space, width x height and a closing parenthesis, as in ';
        /// 240x320)'. It then treats the browser as a handheld: virtual keyboard, a 200000 page
        /// size, Html32TextWriter and a HandheldFriendly meta tag. The captured width and height
        /// are not written to caps, and no id is added, so Opera6to9 stays the id for such devices.
        /// </summary>
        private bool OperamobilebrowserProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "; (?\'screenWidth\'\\d+)x(?\'screenHeight\'\\d+)\\)");
            if ((isMatch == false)) {
                return false;
            }
            caps["backgroundSounds"] = "false";
            caps["canSendMail"] = "false";
            caps["inputType"] = "virtualKeyboard";
            caps["JavaApplets"] = "false";
            caps["maximumRenderedPageSize"] = "200000";
            caps["msDomVersion"] = "0.0";
            caps["preferredImageMime"] = "image/gif";
            caps["requiredMetaTagNameValue"] = "HandheldFriendly";
            caps["requiresPragmaNoCacheHeader"] = "true";
            caps["requiresUniqueFilePathSuffix"] = "true";
            caps["screenBitDepth"] = "24";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsFontName"] = "false";
            caps["supportsItalic"] = "true";
            caps["tagwriter"] = "System.Web.UI.Html32TextWriter";
            return true;
        }
        
        /// <summary>
        /// Beta flag for Opera 5 to 9, matching letters such as b1. Unlike the Netscape and Opera4
        /// beta tests, it adds no browser id.
        /// </summary>
        private bool Opera5to9betaProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = ((string)(caps["letters"]));
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "^b");
            if ((isMatch == false)) {
                return false;
            }
            caps["beta"] = "true";
            return true;
        }
        
        /// <summary>
        /// Reached only when the beta 1 to 3, 4 and 5 to 9 tests all failed. Needs Mozilla/, then
        /// compatible; Opera, then EPOC; and a size in parentheses. '; EPOC; 640x240)' gives width
        /// 640 and height 240, overwriting the earlier screen capture. It describes a monochrome
        /// handheld with 2-bit depth and a 2560 maximum page size.
        /// </summary>
        private bool OperapsionProcess(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps) {
            IDictionary caps = browserCaps.Capabilities;
            string type = browserCaps[String.Empty];
            bool isMatch;
            System.Web.Configuration.RegexWorker rw = new System.Web.Configuration.RegexWorker(browserCaps);
            isMatch = rw.ProcessRegex(type, "Mozilla/.* \\(compatible; Opera .*; EPOC; (?\'screenWidth\'\\d*)x(?\'screenHeight\'\\d*)\\)");
            if ((isMatch == false)) {
                return false;
            }
            caps["cachesAllResponsesWithExpires"] = "true";
            caps["canRenderEmptySelects"] = "false";
            caps["canSendMail"] = "false";
            caps["css1"] = "false";
            caps["css2"] = "false";
            caps["hidesRightAlignedMultiselectScrollbars"] = "true";
            caps["inputType"] = "keyboard";
            caps["isColor"] = "false";
            caps["isMobileDevice"] = "true";
            caps["maximumRenderedPageSize"] = "2560";
            caps["mobileDeviceManufacturer"] = "Psion";
            caps["requiresUniqueFilePathSuffix"] = "true";
            caps["screenBitDepth"] = "2";
            caps["screenCharactersHeight"] = "6";
            caps["screenCharactersWidth"] = "50";
            caps["screenPixelsHeight"] = rw["${screenHeight}"];
            caps["screenPixelsWidth"] = rw["${screenWidth}"];
            caps["supportsBodyColor"] = "false";
            caps["supportsCss"] = "false";
            caps["supportsDivNoWrap"] = "false";
            caps["supportsFontColor"] = "false";
            caps["supportsFontName"] = "false";
            caps["supportsSelectMultiple"] = "false";
            caps["tagwriter"] = "System.Web.UI.Html32TextWriter";
            browserCaps.AddBrowser("OperaPsion");
            return true;
        }
        
        /// <summary>
        /// Adds the empty key, from which every test here reads the user-agent text, to the headers
        /// the base class records as used for matching. The stored value is null.
        /// </summary>
        protected override void PopulateMatchedHeaders(System.Collections.IDictionary dictionary) {
            base.PopulateMatchedHeaders(dictionary);
            dictionary[""] = null;
        }
        
        /// <summary>
        /// Each entry maps an id passed to AddBrowser to a Triplet of parent id, String.Empty and
        /// depth, mirroring the call tree: Mozilla at depth 1 under Default, Gecko at 2 under
        /// Mozilla, MozillaRV at 3 under Gecko, Opera8to9 at 5 under Opera7to9. A new test needs
        /// its id here with its parent and a depth one greater than the parent's.
        /// </summary>
        protected override void PopulateBrowserElements(System.Collections.IDictionary dictionary) {
            base.PopulateBrowserElements(dictionary);
            // GenericDownlevel, Mozilla and Opera sit under Default at depth 1, matching the three
            // root tests DefaultProcessBrowsers tries.
            dictionary["GenericDownlevel"] = new System.Web.UI.Triplet("Default", String.Empty, 1);
            dictionary["Mozilla"] = new System.Web.UI.Triplet("Default", String.Empty, 1);
            dictionary["PowerBrowser"] = new System.Web.UI.Triplet("Mozilla", String.Empty, 2);
            dictionary["Gecko"] = new System.Web.UI.Triplet("Mozilla", String.Empty, 2);
            dictionary["MozillaRV"] = new System.Web.UI.Triplet("Gecko", String.Empty, 3);
            dictionary["MozillaFirebird"] = new System.Web.UI.Triplet("Mozillarv", String.Empty, 4);
            dictionary["MozillaFirefox"] = new System.Web.UI.Triplet("Mozillarv", String.Empty, 4);
            // Safari sits under Gecko, matching the fact that SafariProcess is called only from
            // GeckoProcess.
            dictionary["Safari"] = new System.Web.UI.Triplet("Gecko", String.Empty, 3);
            dictionary["Safari60"] = new System.Web.UI.Triplet("Safari", String.Empty, 4);
            dictionary["Safari85"] = new System.Web.UI.Triplet("Safari", String.Empty, 4);
            dictionary["Safari1Plus"] = new System.Web.UI.Triplet("Safari", String.Empty, 4);
            dictionary["Netscape5"] = new System.Web.UI.Triplet("Gecko", String.Empty, 3);
            dictionary["Netscape6to9"] = new System.Web.UI.Triplet("Netscape5", String.Empty, 4);
            // Netscape6to9Beta is the deepest Netscape id, at depth 5: Mozilla, Gecko, Netscape5,
            // Netscape6to9, then this.
            dictionary["Netscape6to9Beta"] = new System.Web.UI.Triplet("Netscape6to9", String.Empty, 5);
            dictionary["NetscapeBeta"] = new System.Web.UI.Triplet("Netscape5", String.Empty, 4);
            dictionary["Netscape3"] = new System.Web.UI.Triplet("Mozilla", String.Empty, 2);
            dictionary["Netscape4"] = new System.Web.UI.Triplet("Mozilla", String.Empty, 2);
            dictionary["Opera"] = new System.Web.UI.Triplet("Default", String.Empty, 1);
            dictionary["Opera1to3beta"] = new System.Web.UI.Triplet("Opera", String.Empty, 2);
            dictionary["Opera4"] = new System.Web.UI.Triplet("Opera", String.Empty, 2);
            dictionary["Opera4beta"] = new System.Web.UI.Triplet("Opera4", String.Empty, 3);
            dictionary["Opera5to9"] = new System.Web.UI.Triplet("Opera", String.Empty, 2);
            dictionary["Opera6to9"] = new System.Web.UI.Triplet("Opera5to9", String.Empty, 3);
            dictionary["Opera7to9"] = new System.Web.UI.Triplet("Opera6to9", String.Empty, 4);
            dictionary["Opera8to9"] = new System.Web.UI.Triplet("Opera7to9", String.Empty, 5);
            dictionary["OperaPsion"] = new System.Web.UI.Triplet("Opera", String.Empty, 2);
        }
    }
}
