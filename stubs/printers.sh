#!/bin/bash
# Stand-in for the printers: PosPrint prints to a device, which is not rebuilt here.
# CUPS from Debian's packages (cups, printer-driver-cups-pdf) takes its place: this starts
# cupsd when it is not running and adds three queues on the cups-pdf backend, XPS (for
# "Microsoft XPS Document Writer", as CUPS names hold no spaces), PDF, and ROLL, whose PPD has
# its paper sizes taken out, for a printer that lists only the Custom size.
set -e
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
    cupsd
    for i in $(seq 1 20); do
        lpstat -r 2>/dev/null | grep -q "is running" && break
        sleep 0.5
    done
fi
for queue in XPS PDF; do
    lpadmin -p "$queue" -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
done
ppd=$(mktemp)
sed -E '/^\*(PageSize|PageRegion|ImageableArea|PaperDimension) /d' /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd > "$ppd"
lpadmin -p ROLL -E -v cups-pdf:/ -P "$ppd"
rm -f "$ppd"
