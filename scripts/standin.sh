# Sourced by test.sh and example.sh: builds the solution, makes the Azure AI Search stand-in's certificate
# when it is missing, lets clients trust it through SSL_CERT_FILE, and starts the stand-in when it is not running
# (and stops it again when the script ends).
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
standin=$root/stubs/AzureSearch
url=https://localhost:7443/
standin_pid=
trap '[ -z "$standin_pid" ] || kill "$standin_pid"' EXIT

mkdir -p "$standin/cert"
if [ ! -f "$standin/cert/localhost.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj /CN=localhost -addext subjectAltName=DNS:localhost \
        -keyout "$standin/cert/localhost.key" -out "$standin/cert/localhost.crt" 2>/dev/null
fi
cat /etc/ssl/certs/ca-certificates.crt "$standin/cert/localhost.crt" > "$standin/cert/bundle.crt"
export SSL_CERT_FILE=$standin/cert/bundle.crt

dotnet build "$root/cyvitix.slnx" -nologo -v q -clp:ErrorsOnly

if ! curl -s --cacert "$SSL_CERT_FILE" -o /dev/null "$url"; then
    (cd "$standin" && exec dotnet bin/Debug/net10.0/AzureSearch.dll) &
    standin_pid=$!
    for _ in $(seq 60); do
        curl -s --cacert "$SSL_CERT_FILE" -o /dev/null "$url" && break
        kill -0 "$standin_pid" || { echo "the search stand-in did not start" >&2; exit 1; }
        sleep 1
    done
fi
